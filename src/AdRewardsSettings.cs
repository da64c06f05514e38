using System;
using System.Collections.Generic;

/// <summary>
/// Remote settings of what rewarded ads give.
/// </summary>
[Serializable]
public class AdRewardsSettings
{
    public List<AdRewardConfig> configs = new List<AdRewardConfig>();

    /// <summary>
    /// The reward of the given name, or null.
    /// </summary>
    public AdRewardConfig GetConfigForName(string name)
    {
        return configs.Find(config => config.name == name);
    }
}
