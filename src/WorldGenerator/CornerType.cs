/*
 * Corner kinds; the map assigners treat OCEAN and BEACH corners specially.
 */
namespace WorldGenerator
{
    public enum CornerType
    {
        OCEAN,
        LAND,
        BEACH,
        LAKE,
        RIVER
    }
}
