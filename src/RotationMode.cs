/// <summary>
/// How a structure is turned around the up axis when placed: any angle, a multiple of 90 degrees,
/// or not at all.
/// </summary>
public enum RotationMode
{
    Full,
    Fixed,
    None
}
