namespace Structures
{
    /// <summary>
    /// How a structure meets the terrain: stands straight up, leans with the ground plane, or
    /// flattens an xRange by yRange rectangle of the height map at its height.
    /// </summary>
    public enum TerrainEffect
    {
        AlwaysUp,
        AsPlaneNormal,
        FlattenRect
    }
}
