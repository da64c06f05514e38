using System;

/// <summary>
/// Remote settings of one upgrade resource: an upgrade to level L costs aValue * L + bValue.
/// </summary>
[Serializable]
public class ResourceConfig
{
    public string name;
    public double aValue;
    public double bValue;
}
