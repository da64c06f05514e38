using System;

/// <summary>
/// The remote config as the settings file holds it.
/// </summary>
[Serializable]
public class ModelSettings
{
    public TimeBasedRateUsSettings timeBasedRateUs;
    public PromoSettings promoSettings;
    public AdRewardsSettings adRewardsSettings;
    public ChatbotSettings chatbotSettings;
    public PlaceableSettings placeableSettings;
    public MinigameSettings minigameSettings;
    public InputSettings inputSettings;
}
