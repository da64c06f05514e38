using System;

/// <summary>
/// What one kind of rewarded ad gives, by name.
/// </summary>
[Serializable]
public class AdRewardConfig
{
    public string name;
    public float value;
}
