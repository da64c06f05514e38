/*
 * Edge kinds of the generated map, like CornerType but without LAKE.
 */
namespace WorldGenerator
{
    public enum EdgeType
    {
        OCEAN,
        LAND,
        BEACH,
        RIVER
    }
}
