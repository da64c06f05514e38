/// <summary>
/// Where a structure may be placed.
/// </summary>
public enum PlacingPlace
{
    Ground,
    Water
}
