/*
 * Groups polygons whose biome is LAKE into connected clusters by flood fill over polygon
 * neighbors, and adds one Lake per cluster to sector.lakes. Each cluster's bounds come from the
 * minimum and maximum corner positions of its polygons, and its elevation from its lowest corner.
 * Each cluster gets its own visited set, and a polygon found in any earlier set is skipped as a
 * starting point, so no polygon starts a second cluster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vector2i = WorldGenerator.Vector2i;

namespace WorldGenerator.MapAssigners
{
    public class LakesFinderAssigner : MapAssigner
    {
        public override void Assign(Sector sector)
        {
            var visited = new List<HashSet<Polygon>>();
            foreach(var polygon in sector.polygons)
            {
                if (polygon.biomeID != (int)PixelColorsProvider.PixelType.LAKE)
                {
                    continue;
                }

                // Scans every earlier cluster's set, so this check costs more as more lakes are
                // found.
                bool alreadyVisited = false;
                foreach (var hashSet in visited)
                {
                    if (hashSet.Contains(polygon))
                    {
                        alreadyVisited = true;
                        break;
                    }
                }

                if(alreadyVisited)
                {
                    continue;
                }

                // Sentinel values, so the first corner visited replaces every bound and the
                // minimum elevation.
                int minx = int.MaxValue, miny = int.MaxValue, maxx = Int32.MinValue, maxy = Int32.MinValue; 
                float minElevation = float.MaxValue;
                var set = new HashSet<Polygon>();
                visited.Add(set);
                CheckPolygonForLake(polygon, set, ref minx, ref miny, ref maxx, ref maxy, ref minElevation);
                if(set.Count > 0)
                    sector.lakes.Add( new Lake(new Vector2i(minx, miny), new Vector2i(maxx, maxy), minElevation));

            }
        }

        /// <summary>
        /// Recursive depth-first fill. The ref arguments accumulate bounds and lowest elevation
        /// over the whole cluster, and a non-lake or already visited polygon ends its branch with
        /// no change.
        /// </summary>
        public void CheckPolygonForLake(Polygon polygon, HashSet<Polygon> visited, ref int minX, ref int minY, ref int maxX, ref int maxY, ref float minElevation)
        {
            if (polygon.biomeID != (int)PixelColorsProvider.PixelType.LAKE)
            {
                return;
            }

            if (visited.Contains(polygon))
            {
                return;
            }


            // Adding the polygon before recursing keeps neighbors that point back at each other
            // from looping forever.
            visited.Add(polygon);
            foreach (var corner in polygon.corners)
            {
                if (corner.position.x < minX)
                {
                    minX = corner.position.x;
                }

                if (corner.position.y < minY)
                {
                    minY = corner.position.y;
                }

                if (corner.position.x > maxX)
                {
                    maxX = corner.position.x;
                }

                if (corner.position.y > maxY)
                {
                    maxY = corner.position.y;
                }

                if (corner.elevation < minElevation)
                {
                    minElevation = corner.elevation;
                }
            }

            // Recursion depth can grow up to the number of polygons in the cluster.
            foreach (var neighbour in polygon.neighbors)
            {
                CheckPolygonForLake(neighbour, visited, ref minX, ref minY, ref maxX, ref maxY, ref minElevation);
            }
        }
    }
}
