/// <summary>
/// The physics layers the game puts its objects on, as layer indexes (0..31) and as ray-cast
/// masks. 4 is the engine's own Water layer; the others are the game's.
/// </summary>
public static class LayerConst
{
    private const int WATER_LAYER = 4;
    private const int TERRAIN_LAYER = 8;
    private const int INTERACTABLE_LAYER = 9;
    private const int FURNITURE_LAYER = 10;
    private const int MAP_LAYER = 11;

    /// <summary>
    /// The layer of the chunk meshes.
    /// </summary>
    public static int GetTerrainLayer()
    {
        return TERRAIN_LAYER;
    }

    /// <summary>
    /// A ray-cast mask that hits only the chunk meshes.
    /// </summary>
    public static int GetTerrainLayerMask()
    {
        return 1 << TERRAIN_LAYER;
    }

    /// <summary>
    /// The layer of the water surfaces.
    /// </summary>
    public static int GetWaterLayer()
    {
        return WATER_LAYER;
    }

    /// <summary>
    /// The layer of the objects the player can interact with.
    /// </summary>
    public static int GetInteractableLayer()
    {
        return INTERACTABLE_LAYER;
    }

    /// <summary>
    /// A ray-cast mask that hits only the interactable objects.
    /// </summary>
    public static int GetInteractableLayerMask()
    {
        return 1 << INTERACTABLE_LAYER;
    }

    /// <summary>
    /// A ray-cast mask for what can be stood on: the chunk meshes and the furniture.
    /// </summary>
    public static int GetFurnitureMask()
    {
        return (1 << TERRAIN_LAYER) | (1 << FURNITURE_LAYER);
    }

    /// <summary>
    /// The layer of the map screen's objects, which only the map camera sees.
    /// </summary>
    public static int GetMapLayer()
    {
        return MAP_LAYER;
    }
}
