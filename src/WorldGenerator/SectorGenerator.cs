/*
 * Builds a sector graph from the config in a fixed order: points, spacing and relaxation, the
 * Voronoi graph, land, water, then biomes. Two seeds drive it. The land seed feeds the points
 * generator and the land assigner; the details seed reaches only the biome assigners. KeepApart
 * runs both before and after relaxation, and the sites are rounded to pixels. BuildGraph turns the
 * Voronoi edges into linked polygons, corners and edges. AssignWater needs the land flags set by
 * the land assigner, and the biome assigners run after it, seeing water biomes and unassigned
 * land.
 */
using System.Collections.Generic;
using RandomNumbers;
using UnityEngine;
using Voronoi2;
using WorldGenerator.MapAssigners;

namespace WorldGenerator
{
    /// <summary>
    /// Makes a sector from its config: points (from the land seed), kept apart by the minimal
    /// distance and relaxed towards their cells' centres, the Voronoi graph of those points, land
    /// from the land assigner, ocean/lake/beach classification, then every map assigner in order
    /// (with the random numbers and noise of the details seed).
    /// </summary>
    public class SectorGenerator
    {
        private readonly SectorConfig config;

        public SectorGenerator(SectorConfig config)
        {
            this.config = config;
        }

        public Sector GenerateSector()
        {
            // landRandom is a single stream. The points generator draws from it first and the land
            // assigner continues from its state, so the land depends on how many values the points
            // generator took.
            RandomNumbersGenerator landRandom = new DeterministicRNGGenerator(config.landSeed);
            NoiseProvider landNoise = new SimplexProvider(config.landSeed);
            RandomNumbersGenerator detailsRandom = new DeterministicRNGGenerator(config.detailsSeed);
            NoiseProvider detailsNoise = new SimplexProvider(config.detailsSeed);

            // Relaxation moves points so they can come closer than the minimal distance again,
            // which is why KeepApart runs once more on the relaxed points below.
            List<Vector2> points = KeepApart(config.pointsGenerator.Generate(config.width, config.height, landRandom));
            for (int i = 0; i < config.pointsRelaxationIterations; i++)
            {
                points = Relax(points);
            }

            // Polygon positions are these rounded pixels, and BuildGraph's site indices are
            // positions in this list.
            List<Vector2i> sites = new List<Vector2i>();
            foreach (var point in KeepApart(points))
            {
                sites.Add(Vector2i.RoundVec2(point));
            }

            Sector sector = BuildGraph(sites);
            sector.normalizedWaterHeight = config.normalizedWaterHeight;

            // Prepare must come before Assign, since it hands over the size, random numbers and
            // noise the assigner then uses.
            config.landAssigner.Prepare(config.width, config.height, landRandom, landNoise);
            config.landAssigner.Assign(sector);
            AssignWater(sector);

            // Assigners run in the config's list order, each on the sector as left by the ones
            // before it.
            foreach (var assigner in config.biomesAssigners)
            {
                assigner.Prepare(config.width, config.height, detailsRandom, detailsNoise, config.biomesProvider);
                assigner.Assign(sector);
            }

            return sector;
        }

        /// <summary>
        /// The last pixel index, not the size. The Voronoi box and every clamp use it, so positions
        /// stay within 0..width-1 and 0..height-1.
        /// </summary>
        private float MaxX => config.width - 1;
        private float MaxY => config.height - 1;

        /// <summary>
        /// Converts the generator's integer points and hands them to the float version.
        /// </summary>
        private List<Vector2> KeepApart(Vector2i[] points)
        {
            List<Vector2> asFloats = new List<Vector2>(points.Length);
            foreach (var point in points)
            {
                asFloats.Add(new Vector2(point.x, point.y));
            }

            return KeepApart(asFloats);
        }

        /// <summary>
        /// Points moved inside the sector, rounded to whole pixels, without those that come closer
        /// than the minimal distance (or than one pixel) to a point kept before them.
        /// </summary>
        private List<Vector2> KeepApart(List<Vector2> points)
        {
            // The grid cell side equals the minimal distance, so any point closer than that lies
            // in the 3x3 block of cells around the new one. For example, with 10, (25,7) is in
            // cell (2,0). A kept (18,3) in cell (1,0) is about 8.06 away, so (25,7) is dropped.
            // The floor of 1 keeps cellSize non-zero and stops two kept points from sharing a
            // pixel.
            float minDistance = Mathf.Max(1f, config.minDistanceBetweenBiomes);
            float cellSize = minDistance;
            var cells = new Dictionary<Vector2i, List<Vector2>>();
            var kept = new List<Vector2>();

            foreach (var point in points)
            {
                // The bounds are whole numbers, so rounding after the clamp cannot leave the
                // sector.
                Vector2 inside = new Vector2(
                    Mathf.Round(Mathf.Clamp(point.x, 0f, MaxX)),
                    Mathf.Round(Mathf.Clamp(point.y, 0f, MaxY)));
                Vector2i cell = Vector2i.FloorVec2(inside / cellSize);

                bool tooClose = false;
                for (int i = -1; i <= 1 && !tooClose; i++)
                {
                    for (int j = -1; j <= 1 && !tooClose; j++)
                    {
                        if (!cells.TryGetValue(cell + new Vector2i(i, j), out var near))
                        {
                            continue;
                        }

                        foreach (var other in near)
                        {
                            // The test is strict, so points exactly the minimal distance apart are
                            // both kept.
                            if ((other - inside).sqrMagnitude < minDistance * minDistance)
                            {
                                tooClose = true;
                                break;
                            }
                        }
                    }
                }

                // Whoever comes first is kept, so the input order decides which of two close
                // points survives.
                if (tooClose)
                {
                    continue;
                }

                if (!cells.TryGetValue(cell, out var list))
                {
                    list = new List<Vector2>();
                    cells[cell] = list;
                }

                list.Add(inside);
                kept.Add(inside);
            }

            return kept;
        }

        /// <summary>
        /// The selector lets Relax (float points) and BuildGraph (pixel sites) share one call.
        /// site1 and site2 of each returned edge index into the given list.
        /// </summary>
        private List<GraphEdge> BuildVoronoi<T>(List<T> points, System.Func<T, Vector2> position)
        {
            float[] xs = new float[points.Count];
            float[] ys = new float[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p = position(points[i]);
                xs[i] = p.x;
                ys[i] = p.y;
            }

            return new VoronoiBuilder().Build(xs, ys, 0f, MaxX, 0f, MaxY);
        }

        /// <summary>
        /// One step of Lloyd's relaxation: every point moves to the mean of its cell's vertices
        /// (the sector's corners count for the cells that hold them).
        /// </summary>
        private List<Vector2> Relax(List<Vector2> points)
        {
            // A set per point, because each vertex of a cell ends two of its edges. A list would
            // count it twice and pull the mean towards it.
            var vertices = new List<HashSet<(float, float)>>();
            foreach (var point in points)
            {
                vertices.Add(new HashSet<(float, float)>());
            }

            foreach (var edge in BuildVoronoi(points, p => p))
            {
                vertices[edge.site1].Add((edge.x1, edge.y1));
                vertices[edge.site1].Add((edge.x2, edge.y2));
                vertices[edge.site2].Add((edge.x1, edge.y1));
                vertices[edge.site2].Add((edge.x2, edge.y2));
            }

            // No Voronoi edge ends in a box corner. Each corner goes to the point nearest it,
            // which is the point whose cell holds it. On a tie the lower index wins, because the
            // comparison is strict.
            Vector2[] boxCorners =
            {
                new Vector2(0f, 0f), new Vector2(MaxX, 0f), new Vector2(0f, MaxY), new Vector2(MaxX, MaxY)
            };
            foreach (var boxCorner in boxCorners)
            {
                int nearest = 0;
                for (int i = 1; i < points.Count; i++)
                {
                    if ((points[i] - boxCorner).sqrMagnitude < (points[nearest] - boxCorner).sqrMagnitude)
                    {
                        nearest = i;
                    }
                }

                vertices[nearest].Add((boxCorner.x, boxCorner.y));
            }

            var relaxed = new List<Vector2>(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                // A point whose vertex set is empty stays where it is.
                if (vertices[i].Count == 0)
                {
                    relaxed.Add(points[i]);
                    continue;
                }

                Vector2 sum = Vector2.zero;
                foreach (var vertex in vertices[i])
                {
                    sum += new Vector2(vertex.Item1, vertex.Item2);
                }

                // This is the mean of the vertices, not the area centroid. Vertices (0,0), (10,0),
                // (10,10) and (0,10) give (5,5).
                relaxed.Add(sum / vertices[i].Count);
            }

            return relaxed;
        }

        /// <summary>
        /// Polygons around the sites, corners where their edges end (merged by pixel), and edges
        /// between two polygons and two corners, with all their links. Corners on the sector's rim
        /// are border corners. Polygons left without any edge are dropped.
        /// </summary>
        private Sector BuildGraph(List<Vector2i> sites)
        {
            var polygons = new Polygon[sites.Count];
            for (int i = 0; i < sites.Count; i++)
            {
                polygons[i] = new Polygon { position = sites[i] };
            }

            var corners = new Dictionary<Vector2i, Corner>();
            var cornersInOrder = new List<Corner>();
            var edges = new List<WorldGenerator.Edge>();
            // Only the first Voronoi edge between two sites is used. The pair is stored smaller
            // index first, so 3–7 and 7–3 count as the same pair.
            var separatedPairs = new HashSet<(int, int)>();

            foreach (var graphEdge in BuildVoronoi(sites, site => new Vector2(site.x, site.y)))
            {
                int first = Mathf.Min(graphEdge.site1, graphEdge.site2);
                int second = Mathf.Max(graphEdge.site1, graphEdge.site2);
                if (!separatedPairs.Add((first, second)))
                {
                    continue;
                }

                // Ends that round to the same pixel share one Corner. An edge whose ends merge is
                // skipped at the next check, but its pair is already recorded, so no later edge of
                // that pair is used either.
                Corner corner1 = GetCorner(corners, cornersInOrder, new Vector2(graphEdge.x1, graphEdge.y1));
                Corner corner2 = GetCorner(corners, cornersInOrder, new Vector2(graphEdge.x2, graphEdge.y2));
                if (corner1 == corner2)
                {
                    continue;
                }

                Polygon polygon1 = polygons[graphEdge.site1];
                Polygon polygon2 = polygons[graphEdge.site2];
                var edge = new WorldGenerator.Edge
                {
                    polygon1 = polygon1,
                    polygon2 = polygon2,
                    corner1 = corner1,
                    corner2 = corner2
                };
                edges.Add(edge);

                // Every link is set from both sides, so polygons, corners and edges can be walked
                // in any direction.
                polygon1.neighbors.Add(polygon2);
                polygon2.neighbors.Add(polygon1);
                foreach (var polygon in new[] { polygon1, polygon2 })
                {
                    polygon.corners.Add(corner1);
                    polygon.corners.Add(corner2);
                    polygon.edges.Add(edge);
                }

                corner1.neighbors.Add(corner2);
                corner2.neighbors.Add(corner1);
                foreach (var corner in new[] { corner1, corner2 })
                {
                    corner.touchingPolygons.Add(polygon1);
                    corner.touchingPolygons.Add(polygon2);
                    corner.edges.Add(edge);
                }
            }

            // After this filter, an index into sector.polygons no longer matches the index of its
            // site.
            var kept = new List<Polygon>();
            foreach (var polygon in polygons)
            {
                if (polygon.edges.Count > 0)
                {
                    kept.Add(polygon);
                }
            }

            return new Sector
            {
                polygons = kept.ToArray(),
                corners = cornersInOrder.ToArray(),
                edges = edges.ToArray()
            };
        }

        private Corner GetCorner(Dictionary<Vector2i, Corner> corners, List<Corner> cornersInOrder, Vector2 position)
        {
            // The clamp keeps corners inside the box. border is decided once, when the pixel is
            // first seen, from whether it lies on the sector's rim.
            Vector2i pixel = Vector2i.RoundVec2(position);
            pixel = new Vector2i(Mathf.Clamp(pixel.x, 0, config.width - 1), Mathf.Clamp(pixel.y, 0, config.height - 1));
            if (!corners.TryGetValue(pixel, out var corner))
            {
                corner = new Corner
                {
                    position = pixel,
                    border = pixel.x == 0 || pixel.y == 0 || pixel.x == config.width - 1 || pixel.y == config.height - 1
                };
                corners[pixel] = corner;
                cornersInOrder.Add(corner);
            }

            return corner;
        }

        /// <summary>
        /// Water polygons reached from the rim through water are ocean, the other water polygons
        /// are lakes; land polygons keep biome 0 for the biome assigners. Corners are ocean (only
        /// ocean around, or on the rim without land), beach (ocean and land), lake (touching a lake)
        /// or land. Edges between land and ocean are beaches, edges with land on both sides or
        /// beside a lake are land, the rest stay ocean.
        /// </summary>
        private void AssignWater(Sector sector)
        {
            PixelColorsProvider provider = config.biomesProvider;
            // Breadth-first search: the seeds are water polygons with a border corner, and the
            // ocean spreads only through non-land neighbours.
            var ocean = new HashSet<Polygon>();
            var queue = new Queue<Polygon>();
            foreach (var polygon in sector.polygons)
            {
                if (polygon.land)
                {
                    continue;
                }

                foreach (var corner in polygon.corners)
                {
                    if (corner.border)
                    {
                        ocean.Add(polygon);
                        queue.Enqueue(polygon);
                        break;
                    }
                }
            }

            while (queue.Count > 0)
            {
                var polygon = queue.Dequeue();
                foreach (var neighbor in polygon.neighbors)
                {
                    // ocean.Add returns false for a polygon already reached, so each polygon is
                    // queued at most once.
                    if (!neighbor.land && ocean.Add(neighbor))
                    {
                        queue.Enqueue(neighbor);
                    }
                }
            }

            foreach (var polygon in sector.polygons)
            {
                if (polygon.land)
                {
                    polygon.biomeID = (int)PixelColorsProvider.PixelType.UNASSIGNED;
                }
                else
                {
                    polygon.biomeID = ocean.Contains(polygon) ? provider.GetOceanID() : provider.GetLakeID();
                }
            }

            foreach (var corner in sector.corners)
            {
                // This is only filled in for polygons linked to the corner by BuildGraph.
                bool touchesOcean = false, touchesLand = false, touchesLake = false;
                foreach (var polygon in corner.touchingPolygons)
                {
                    if (polygon.land)
                    {
                        touchesLand = true;
                    }
                    else if (ocean.Contains(polygon))
                    {
                        touchesOcean = true;
                    }
                    else
                    {
                        touchesLake = true;
                    }
                }

                // The checks run in priority order. A corner touching ocean, land and a lake is a
                // beach. Ocean with a lake and no land gives a lake corner. A rim corner with only
                // ocean around stays ocean.
                if (touchesOcean && touchesLand)
                {
                    corner.type = CornerType.BEACH;
                }
                else if (touchesLake)
                {
                    corner.type = CornerType.LAKE;
                }
                else if (touchesLand)
                {
                    corner.type = CornerType.LAND;
                }
                else
                {
                    corner.type = CornerType.OCEAN;
                }
            }

            foreach (var edge in sector.edges)
            {
                // Land beside a lake gives a land edge. Any edge between two water polygons,
                // whether ocean or lake, is marked ocean.
                bool land1 = edge.polygon1.land;
                bool land2 = edge.polygon2.land;
                if (land1 && land2)
                {
                    edge.type = EdgeType.LAND;
                }
                else if (land1 || land2)
                {
                    Polygon water = land1 ? edge.polygon2 : edge.polygon1;
                    edge.type = ocean.Contains(water) ? EdgeType.BEACH : EdgeType.LAND;
                }
                else
                {
                    edge.type = EdgeType.OCEAN;
                }
            }
        }
    }
}
