using System;

/// <summary>
/// Remote settings of one placeable, by its lowercased name.
/// </summary>
[Serializable]
public class PlaceableConfig
{
    public string name;
    public int startResourceValue;
    public int levelRequired;
    public float buildingDuration;
}
