/*
 * One vertex of the map graph, holding its position, elevation, moisture, type, border flag and a
 * downslope link, plus sets of its adjacent corners, polygons and edges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldGenerator
{
    public class Corner
    {
        public Vector2i position;
        public Corner downslope;
        public float elevation;
        public float moisture;
        public CornerType type;
        public bool border;


        public HashSet<Corner> neighbors = new HashSet<Corner>();
        public HashSet<Polygon> touchingPolygons = new HashSet<Polygon>();
        public HashSet<Edge> edges = new HashSet<Edge>();
    }
}
