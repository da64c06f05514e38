using System;
using System.Collections.Generic;

/// <summary>
/// Remote settings of the placeables and their earnings.
/// </summary>
[Serializable]
public class PlaceableSettings
{
    public float earningPowerPerSecond;
    public List<PlaceableConfig> placeables = new List<PlaceableConfig>();
    public List<ResourceConfig> resources = new List<ResourceConfig>();

    public float GetEarningPowerPerSecond()
    {
        return earningPowerPerSecond;
    }

    /// <summary>
    /// The placeable of the given lowercased name, or null.
    /// </summary>
    public PlaceableConfig GetPlaceableConfigForName(string name)
    {
        return placeables.Find(config => config.name == name);
    }

    /// <summary>
    /// The resource of the given name, or null.
    /// </summary>
    public ResourceConfig GetResourceConfigForName(string name)
    {
        return resources.Find(config => config.name == name);
    }
}
