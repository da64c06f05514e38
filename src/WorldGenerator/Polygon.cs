/*
 * One map cell around a site, holding its center position, land flag and biome ID, with sets of
 * its adjacent polygons, corners and edges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldGenerator
{
    public class Polygon
    {
        public Vector2i position;
        public bool land = false;
        public int biomeID;

        public HashSet<Polygon> neighbors = new HashSet<Polygon>();
        public HashSet<Corner> corners = new HashSet<Corner>();
        public HashSet<Edge> edges = new HashSet<Edge>();
    }
}
