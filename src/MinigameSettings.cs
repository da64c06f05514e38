using System;
using System.Collections.Generic;

/// <summary>
/// Remote settings of the minigames.
/// </summary>
[Serializable]
public class MinigameSettings
{
    public List<MinigameConfig> configs = new List<MinigameConfig>();

    /// <summary>
    /// The minigame of the given name, or null.
    /// </summary>
    public MinigameConfig GetConfigForName(string name)
    {
        return configs.Find(config => config.name == name);
    }
}
