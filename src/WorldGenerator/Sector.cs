/*
 * Holds the generated map graph as arrays of polygons, corners and edges, together with the water
 * level and the lakes. LookupEdgeFromCorner scans c1's edges for one that ends at c2 and returns
 * null when there is none.
 */
using RandomNumbers;
using System.Collections.Generic;
using HybridMultifractal;
using UnityEngine;

namespace WorldGenerator
{
    public class Sector
    {
        public Polygon[] polygons;
        public Corner[] corners;
        public Edge[] edges;

        public float normalizedWaterHeight;

        public List<Lake> lakes = new List<Lake>();
        
        public Edge LookupEdgeFromCorner(Corner c1, Corner c2)
        {
            foreach (Edge edge in c1.edges)
            {
                if (edge.corner1 == c2 || edge.corner2 == c2)
                    return edge;
            }

            return null;
        }
    }
}
