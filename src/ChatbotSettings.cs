using System;

/// <summary>
/// Remote settings of the talking mobs.
/// </summary>
[Serializable]
public class ChatbotSettings
{
    public bool webChatBotEnabled;

    public bool IsWebChatBotEnabled()
    {
        return webChatBotEnabled;
    }
}
