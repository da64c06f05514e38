using System;

/// <summary>
/// Remote settings of one minigame, by name.
/// </summary>
[Serializable]
public class MinigameConfig
{
    public string name;
    public int entryCost;
    public int rewardPerPoint;
}
