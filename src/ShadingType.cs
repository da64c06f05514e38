/// <summary>
/// Normals of a generated mesh: Flat and Smooth get up-normals, Normal recalculates them.
/// </summary>
public enum ShadingType
{
    Flat,
    Smooth,
    Normal
}
