using System.Collections.Generic;
using WorldGenerator;

namespace WorldGenerator.MapAssigners
{
    /// <summary>
    /// Fixes the small bug that occurs when the edge of two polygons with same type are really close
    /// and has the same type of corners. The corner's elevation then gets copied to the edge river which
    /// looks like having two source points. This assigner checks if that's the case and adds one extra
    /// polygon/edge/corner object to fix this small edge case.
    /// </summary>
    public class AssureWaterEdgesElevationMapAssigner : MapAssigner
    {
        public override void Assign(Sector sector)
        {
            foreach (Edge edge in sector.edges)
            {
                if (edge.corner1.type == CornerType.BEACH &&
                    edge.corner2.type == CornerType.BEACH &&
                    edge.polygon1.biomeID == this.provider.GetOceanID() &&
                    edge.polygon2.biomeID == this.provider.GetOceanID())
                {
                    var pointMiddle = new Corner() {
                        touchingPolygons = new HashSet<Polygon>() { edge.polygon1, edge.polygon2 },
                        position = (edge.corner1.position + edge.corner2.position)/2,
                        moisture = edge.corner1.moisture,
                        elevation = (edge.corner1.elevation + edge.corner2.elevation)/4
                    };

                    edge.polygon1.corners.Add(pointMiddle);
                    edge.polygon2.corners.Add(pointMiddle);

                    var newEdge = new Edge();
                    newEdge.polygon1 = edge.polygon1;
                    newEdge.polygon2 = edge.polygon2;
                    newEdge.polygon1.edges.Add(newEdge);
                    newEdge.polygon2.edges.Add(newEdge);

                    newEdge.corner1 = pointMiddle;
                    newEdge.corner2 = edge.corner2;

                    edge.corner2 = pointMiddle;
                }
            }
        }
    }
}
