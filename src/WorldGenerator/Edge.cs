/*
 * Links two polygons and the two corners between them, and starts as OCEAN.
 */
namespace WorldGenerator
{
    public class Edge
    {
        public Polygon polygon1;
        public Polygon polygon2;
        public Corner corner1;
        public Corner corner2;
        public EdgeType type = EdgeType.OCEAN;
    }
}
