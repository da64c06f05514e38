/*
 * Renders a generated sector into a point-filtered RGBA32 texture of the configured size, in the
 * mode chosen by RenderMode. The heightmap and triangle modes first split each polygon into a fan
 * of triangles from its center to each pair of neighboring corners; the heightmap modes then fill
 * the triangles with interpolated elevation plus a small Perlin term. Every other mode first draws
 * all edges as lines, then paints lands and centers, elevation, moisture, corner markers, biomes
 * or downslope lines over them. Draw applies the pixel changes once at the end and returns the
 * same texture it drew into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace WorldGenerator
{
    public class SectorDrawerConfig
    {
        public SectorDrawer.RenderMode renderMode;
        public PixelColorsProvider biomesProvider;
        public int width;
        public int height;
        /// <summary>
        /// Beach and river line widths. DrawEdges passes one less to DrawLine, so 3 becomes 2 and 4
        /// becomes 3.
        /// </summary>
        public int beachesWidth = 3;
        public int riversWidth = 4;
    } 
    
    public class SectorDrawer
    {
        /// <summary>
        /// Holds two adjacent polygon corners followed by the polygon center, with the elevations
        /// at the same indices.
        /// </summary>
        private class HeightmapTriangle
        {
            public Vector2i[] positions;
            public float[] elevations; 
        }

        public enum RenderMode
        {
            WORLD,
            HEIGHT_MAP,
            DEBUG_HEIGHT_MAP,
            DEBUG_LANDS_AND_CENTERS,
            DEBUG_ELEVATION,
            DEBUG_MOISTURE,
            DEBUG_CORNERS_AND_EDGES,
            DEBUG_DETAIL_TRIANGLES,
            DEBUG_DOWNSLOPES,
        }

        private SectorDrawerConfig config;
        private Sector sector;
        private Texture2D target;

        /// <summary>
        /// Filled by PrepareDetailTriangles and read only by the heightmap and triangle modes. In
        /// the other modes it stays null.
        /// </summary>
        private Dictionary<Polygon, List<HeightmapTriangle>> detailTriangles;
        
        /// <summary>
        /// The texture is created once per drawer. Point filtering with clamping means sampling
        /// never blends neighboring pixels, which would mix up the bytes HeightToColor packs into
        /// each one.
        /// </summary>
        public SectorDrawer(Sector sector, SectorDrawerConfig config)
        {
            this.sector = sector;
            this.config = config;
            
            TextureFormat format = TextureFormat.RGBA32;
            target = new Texture2D(config.width, config.height, format, false);
            target.wrapMode = TextureWrapMode.Clamp;
            target.filterMode = FilterMode.Point;
        }

        /// <summary>
        /// The heightmap and triangle modes need PrepareDetailTriangles first. All other modes
        /// start with DrawEdges, so an undefined mode value yields only the edge lines.
        /// </summary>
        public Texture2D Draw()
        {
            if (config.renderMode == RenderMode.HEIGHT_MAP)
            {
                PrepareDetailTriangles();
                DrawHeightmap(true);
            }
            else if (config.renderMode == RenderMode.DEBUG_HEIGHT_MAP)
            {
                PrepareDetailTriangles();
                DrawHeightmap(false);
            }
            else if (config.renderMode == RenderMode.DEBUG_DETAIL_TRIANGLES)
            {
                PrepareDetailTriangles();
                DrawDetailTriangles();
            }
            else
            {
                DrawEdges();
                if (config.renderMode == RenderMode.DEBUG_LANDS_AND_CENTERS)
                {
                    DrawLands();
                    DrawCenters();
                }
                else if (config.renderMode == RenderMode.DEBUG_ELEVATION)
                {
                    DrawElevation();
                }
                else if (config.renderMode == RenderMode.DEBUG_MOISTURE)
                {
                    DrawMoisture();
                }
                else if (config.renderMode == RenderMode.DEBUG_CORNERS_AND_EDGES)
                {
                    DrawCorners();
                }
                else if (config.renderMode == RenderMode.WORLD)
                {
                    DrawBiomes();
                }
                else if (config.renderMode == RenderMode.DEBUG_DOWNSLOPES)
                {
                    DrawDownslopes();
                }
                
            }

            // Apply uploads the changes made through SetPixel and SetPixels. Without it the
            // returned texture would not show them.
            target.Apply();

            return target;
        }

        /// <summary>
        /// Sorts edges by type so that later types draw over earlier ones: ocean, then land, beach
        /// and river, which leaves rivers on top where lines meet. List.Sort is not stable, so
        /// edges of the same type end up in no fixed order.
        /// </summary>
        private void DrawEdges()
        {
            Dictionary<EdgeType, int> edgesDrawingOrder = new Dictionary<EdgeType, int>
            {
                {EdgeType.OCEAN, 0},
                {EdgeType.LAND, 1},
                {EdgeType.BEACH, 2},
                {EdgeType.RIVER, 3}
            };
            
            List<Edge> edgesToDraw = new List<Edge>(sector.edges);
            edgesToDraw.Sort((e1, e2) =>
            {
                int first = edgesDrawingOrder[e1.type];
                int second = edgesDrawingOrder[e2.type];
                return first - second;
            });
            
            foreach (var edge in edgesToDraw)
            {
                // A width of 0 means the plain DrawLine overload. Ocean and land edges keep it and
                // take the biome color of polygon1.
                int width = 0;
                Color color = Color.black;
                if (edge.type == EdgeType.LAND || edge.type == EdgeType.OCEAN)
                {
                    color = config.biomesProvider.PixelTypeIDToColor(edge.polygon1.biomeID);
                }
                else if (edge.type == EdgeType.BEACH)
                {
                    color = config.biomesProvider.PixelTypeIDToColor(config.biomesProvider.GetBeachID());
                    width = config.beachesWidth;
                }
                else if (edge.type == EdgeType.RIVER)
                {
                    color = config.biomesProvider.PixelTypeIDToColor(config.biomesProvider.GetRiverID());
                    width = config.riversWidth;
                }

                if (width == 0)
                {
                    target.DrawLine(edge.corner1.position, edge.corner2.position, color);
                }
                else
                {
                    target.DrawLine(edge.corner1.position, edge.corner2.position, color, width - 1);
                }
            }
        }

        /// <summary>
        /// Draws a line from each corner halfway toward its downslope corner, so the direction
        /// shows as a line that stops short. For a corner at (10,10) with its downslope at (20,14),
        /// the end becomes (20,14) + (-10,-4)/2 = (15,12). Corners without a downslope are skipped.
        /// </summary>
        private void DrawDownslopes()
        {
            foreach (var corner in sector.corners)
            {
                if (corner.downslope == null)
                    continue;

                Vector2i me = corner.position;
                Vector2i downslope = corner.downslope.position;
                downslope += (me - downslope) / 2;
                target.DrawLine(me, downslope, Color.red, 2);
            }
        }

        /// <summary>
        /// Flood fills from each polygon center, black for land and white for water.
        /// </summary>
        private void DrawLands()
        {
            foreach (var polygon in sector.polygons)
            {
                Color color = Color.white;
                if (polygon.land)
                {
                    color = Color.black;
                }

                target.FloodFillArea(polygon.position.x, polygon.position.y, color);
            }
        }

        /// <summary>
        /// Paints a 4x4 block in the biome color around each center. The loops run from x-2 up to
        /// x+1 and from y-2 up to y+1, because the upper bound is exclusive.
        /// </summary>
        private void DrawCenters()
        {
            foreach (var polygon in sector.polygons)
            {
                for (int i = polygon.position.x - 2; i < polygon.position.x + 2; i++)
                {
                    for (int j = polygon.position.y - 2; j < polygon.position.y + 2; j++)
                    {
                        target.SetPixel(i, j, config.biomesProvider.PixelTypeIDToColor(polygon.biomeID));
                    }
                }
            }
        }

        /// <summary>
        /// Each polygon's brightness is its highest corner elevation. Because the maximum starts at
        /// 0, negative elevations show black, and Color.Lerp clamps its t argument, so values above
        /// 1 show white.
        /// </summary>
        private void DrawElevation()
        {
            foreach (var polygon in sector.polygons)
            {
                Color color = Color.black;
                float elevation = 0.0f;
                foreach (var corner in polygon.corners)
                {
                    elevation = Mathf.Max(elevation, corner.elevation);
                }

                color = Color.Lerp(Color.black, Color.white, elevation);
                target.FloodFillArea(polygon.position.x, polygon.position.y, color);
            }            
        }
        
        /// <summary>
        /// Same scheme as DrawElevation, using the highest corner moisture blended from black to
        /// green.
        /// </summary>
        private void DrawMoisture()
        {
            foreach (var polygon in sector.polygons)
            {
                Color color = Color.black;
                float moisture = 0.0f;
                foreach (var corner in polygon.corners)
                {
                    moisture = Mathf.Max(moisture, corner.moisture);
                }

                color = Color.Lerp(Color.black, Color.green, moisture);
                target.FloodFillArea(polygon.position.x, polygon.position.y, color);
            }
        }

        /// <summary>
        /// Marks each corner with a 3x3 square colored by its type. Any type other than ocean,
        /// river or beach shows green.
        /// </summary>
        private void DrawCorners()
        {
            foreach (var corner in sector.corners)
            {
                Color color;
                if (corner.type == CornerType.OCEAN)
                {
                    color = Color.blue;
                }
                else if (corner.type == CornerType.RIVER)
                {
                    color = Color.Lerp(Color.blue, Color.white, 0.5f);
                }
                else if (corner.type == CornerType.BEACH)
                {
                    color = Color.yellow;
                }
                else
                {
                    color = Color.green;
                }

                target.SetPixel(corner.position.x, corner.position.y, color);
                target.SetPixel(corner.position.x - 1, corner.position.y, color);
                target.SetPixel(corner.position.x + 1, corner.position.y, color);
                target.SetPixel(corner.position.x, corner.position.y - 1, color);
                target.SetPixel(corner.position.x, corner.position.y + 1, color);
                target.SetPixel(corner.position.x - 1, corner.position.y - 1, color);
                target.SetPixel(corner.position.x + 1, corner.position.y + 1, color);
                target.SetPixel(corner.position.x - 1, corner.position.y + 1, color);
                target.SetPixel(corner.position.x + 1, corner.position.y - 1, color);
                
            }
        }

        /// <summary>
        /// Reads the pixels after DrawEdges, so the array already holds the edge lines. It fills
        /// every polygon from its center inside that array, then writes the array back in a single
        /// SetPixels call.
        /// </summary>
        private void DrawBiomes()
        {
            var colors = target.GetPixels();
            foreach (var polygon in sector.polygons)
            {
                Color color = config.biomesProvider.PixelTypeIDToColor(polygon.biomeID);
                TextureExtensions.FloodFillColors(colors, target.width, target.height, polygon.position.x, polygon.position.y, color);
            }

            target.SetPixels(colors);
        }

        /// <summary>
        /// Builds a triangle fan for each polygon. The corners are ordered by angle around the
        /// polygon center, and each consecutive pair, wrapping from the last back to the first,
        /// forms a triangle with the center.
        /// </summary>
        private void PrepareDetailTriangles()
        {
            detailTriangles = new Dictionary<Polygon, List<HeightmapTriangle>>();
            foreach (var poly in sector.polygons)
            {
                float polyElevation = 0.0f;
                foreach (var corner in poly.corners)
                {
                    polyElevation += corner.elevation;
                }
                // The center elevation is the mean of the corner elevations, so corners at 0.2,
                // 0.4 and 0.6 give 0.4. A polygon with no corners gets 0/0, which is NaN, and no
                // triangles.
                polyElevation /= poly.corners.Count;
                
                List<Corner> sortedCorners = new List<Corner>(poly.corners);
                
                // IsClockwise serves as the comparer and returns 1 when a has the smaller angle.
                // That moves a later in the list, so the corners end up in descending angle order.
                sortedCorners.Sort((a, b) =>
                {
                    return IsClockwise(a.position, b.position, poly.position);
                });

                List<HeightmapTriangle> triangles = new List<HeightmapTriangle>();
                for (int i = 0; i < sortedCorners.Count; i++)
                {
                    int nextIdx = i == sortedCorners.Count - 1 ? 0 : i + 1;
                    triangles.Add(new HeightmapTriangle
                    {
                        positions = new Vector2i[]
                        {
                            sortedCorners[i].position,
                            sortedCorners[nextIdx].position,
                            poly.position
                        },
                        elevations = new[]
                        {
                            sortedCorners[i].elevation, 
                            sortedCorners[nextIdx].elevation, 
                            polyElevation
                        }
                    });
                }
                
                detailTriangles.Add(poly, triangles);
            }            
        }

        /// <summary>
        /// Outlines every fan triangle in its polygon's biome color, so both the spokes to the
        /// center and the outer rim show.
        /// </summary>
        private void DrawDetailTriangles()
        {

            foreach (var pair in detailTriangles)
            {
                Color color = config.biomesProvider.PixelTypeIDToColor(pair.Key.biomeID);
                foreach (var triangle in pair.Value)
                {
                    target.DrawLine(triangle.positions[0], triangle.positions[1], color);
                    target.DrawLine(triangle.positions[1], triangle.positions[2], color);
                    target.DrawLine(triangle.positions[2], triangle.positions[0], color);
                }
            }
        }

        /// <summary>
        /// Rasterizes each triangle over its bounding box. Pixels inside get the three vertex
        /// elevations blended by barycentric weights, plus a small Perlin term. With compressFloat
        /// true (HEIGHT_MAP) the float's bytes are packed into the color; with false
        /// (DEBUG_HEIGHT_MAP) the result is a gray ramp. Pixels that no triangle covers keep the
        /// default Color, which is all zero.
        /// </summary>
        private void DrawHeightmap(bool compressFloat)
        {
            Color[] allDrawn = new Color[target.width * target.height];

            foreach (var poly in detailTriangles.Values)
            {
                foreach (var triangle in poly)
                {
                    // Skips triangles whose three elevations are all exactly 0, so their pixels
                    // stay all zero with no noise added.
                    if (triangle.elevations[0] == 0 && triangle.elevations[0] == triangle.elevations[1] && triangle.elevations[1] == triangle.elevations[2])
                        continue;
                    
                    int xMin = Mathf.Min(
                        triangle.positions[0].x,
                        triangle.positions[1].x,
                        triangle.positions[2].x
                    );
                    
                    int xMax = Mathf.Max(
                        triangle.positions[0].x,
                        triangle.positions[1].x,
                        triangle.positions[2].x
                    );
                    
                    int yMin = Mathf.Min(
                        triangle.positions[0].y,
                        triangle.positions[1].y,
                        triangle.positions[2].y
                    );
                    
                    int yMax = Mathf.Max(
                        triangle.positions[0].y,
                        triangle.positions[1].y,
                        triangle.positions[2].y
                    );

                    // A pixel shared by neighboring triangles is written by each of them, and the
                    // triangle drawn last decides its value.
                    for (int x = xMin; x <= xMax; x++)
                    {
                        for (int y = yMin; y <= yMax; y++)
                        {
                            Vector2i pt = new Vector2i(x, y);
                            if (PointInTriangle(pt, triangle.positions[0], triangle.positions[1], triangle.positions[2]))
                            {
                                float u = 0, v = 0, w = 0;
                                Barycentric(pt, triangle.positions[0], triangle.positions[1], triangle.positions[2],
                                    ref u, ref v, ref w);

                                u *= triangle.elevations[0];
                                v *= triangle.elevations[1];
                                w *= triangle.elevations[2];
                                // For example, weights 0.5, 0.25 and 0.25 on elevations 0.2, 0.4
                                // and 0.6 give 0.1 + 0.1 + 0.15 = 0.35 before the noise is added.
                                float elevation = u + v + w;
                                elevation += GetPerlin(x,y);
                                
                                Color pixel;
                                if (compressFloat)
                                {
                                    pixel = HeightToColor(elevation);
                                }
                                else
                                {
                                    pixel = Color.Lerp(Color.black, Color.white, elevation);
                                }

                                // Row-major index: pixel (x, y) sits at y * width + x, the layout
                                // SetPixels expects.
                                allDrawn[pt.y * target.width + pt.x] = pixel;
                            }
                        }
                    }
                }
             
            }
            
            target.SetPixels(allDrawn);
        }
        
        /// <summary>
        /// Spreads the four bytes of the float across the channels in reverse of BitConverter's
        /// order. On a little-endian machine this puts the most significant byte, which holds the
        /// sign and high exponent bits, in red and the least significant byte in alpha. Each byte b
        /// becomes b/255, which an RGBA32 texture stores back as b.
        /// </summary>
        public static Color HeightToColor(float height)
        {
            byte[] bytes = BitConverter.GetBytes(height);

            return new Color(bytes[3] / 255.0f, bytes[2] / 255.0f, bytes[1] / 255.0f, bytes[0] / 255.0f);
        }

        /// <summary>
        /// Compares two points by their angle around origin. Atan2 receives x before y, so the
        /// angle is measured from the +y axis. Identical points compare equal. For two points on
        /// the same ray it returns 1 when first is nearer, so the nearer point sorts after the
        /// farther one.
        /// </summary>
        private int IsClockwise(Vector2i first, Vector2i second, Vector2i origin)
        {
            if (first == second)
                return 0;

            Vector2 first2f = new Vector2(first.x - origin.x, first.y - origin.y);
            Vector2 second2f = new Vector2(second.x - origin.x, second.y - origin.y);
            float tA = Mathf.Atan2(first2f.x, first2f.y);
            float tB = Mathf.Atan2(second2f.x, second2f.y);
            if (tA < tB) return 1;
            if (tA > tB) return -1;
            //points are on the same line from the origin

            return first2f.sqrMagnitude < second2f.sqrMagnitude ? 1 : -1;
        }

        /// <summary>
        /// Cross product of p1-p3 and p2-p3. Its sign shows which side of the line through p3 and
        /// p2 the point p1 lies on, and it is zero when the three points are collinear.
        /// </summary>
        float Sign (Vector2i p1, Vector2i p2, Vector2i p3)
        {
            return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
        }
        
        /// <summary>
        /// A point is inside when all three side tests agree, which works for either winding. A
        /// zero result counts as not negative, so whether a pixel lying exactly on an edge is
        /// included depends on the triangle's winding.
        /// </summary>
        bool PointInTriangle (Vector2i pt, Vector2i v1, Vector2i v2, Vector2i v3)
        {
            bool b1, b2, b3;

            b1 = Sign(pt, v1, v2) < 0.0f;
            b2 = Sign(pt, v2, v3) < 0.0f;
            b3 = Sign(pt, v3, v1) < 0.0f;

            return ((b1 == b2) && (b2 == b3));
        }
        
        /// <summary>
        /// Solves p = u*a + v*b + w*c with u+v+w = 1 from dot products of edge vectors. For
        /// a=(0,0), b=(2,0), c=(0,2) and p=(1,1): d00=4, d01=0, d11=4, d20=2, d21=2 and denom=16,
        /// giving v=0.5, w=0.5 and u=0. Three collinear vertices make denom 0.
        /// </summary>
        void Barycentric(Vector2i p, Vector2i a, Vector2i b, Vector2i c, ref float u, ref float v, ref float w)
        {
            Vector2i v0 = b - a, v1 = c - a, v2 = p - a;
            float d00 = Vector2.Dot(new Vector2(v0.x, v0.y), new Vector2(v0.x, v0.y));
            float d01 = Vector2.Dot(new Vector2(v0.x, v0.y), new Vector2(v1.x, v1.y));
            float d11 = Vector2.Dot(new Vector2(v1.x, v1.y), new Vector2(v1.x, v1.y));
            float d20 = Vector2.Dot(new Vector2(v2.x, v2.y), new Vector2(v0.x, v0.y));
            float d21 = Vector2.Dot(new Vector2(v2.x, v2.y), new Vector2(v1.x, v1.y));
            
            float denom = d00 * d11 - d01 * d01;
            v = (d11 * d20 - d01 * d21) / denom;
            w = (d00 * d21 - d01 * d20) / denom;
            u = 1.0f - v - w;
        }

        /// <summary>
        /// Samples PerlinNoise at half-pixel steps and scales the result by 0.01, so it nudges
        /// elevation by about one hundredth at most.
        /// </summary>
        private float GetPerlin(int i, int j)
        {
            float noise = Mathf.PerlinNoise(i * 0.5f + 500000, j * 0.5f + 500000) * 0.01f;
            return Mathf.Abs(noise);
        }

        /// <summary>
        /// Gaussian blur with sigma 2. The window reaches ceil(2 * 2.57) = 6 pixels to each side,
        /// 13x13 in all, and reads from a copy so pixels already blurred never feed later ones.
        /// Samples outside the texture are clamped to the nearest border pixel.
        /// </summary>
        private void Blur()
        {
            target.Apply();
            var pixels = target.GetPixels();
            var target2 = new List<Color>(pixels).ToArray();

            int sigma = 2;
            
            float range = Mathf.Ceil(sigma * 2.57f);
            for (int j = 0; j < target.height; j++)
            {
                for (int i = 0; i < target.width; i++)
                {
                    Color sum = Color.black;
                    float div = 0;
                    for (float y = j - range; y < j + range + 1; y += 1.0f)
                    {
                        for (float x = i - range; x < i + range + 1; x += 1.0f)
                        {
                            int x1 = Mathf.Min(target.width - 1, Mathf.Max(0, Mathf.RoundToInt(x)));
                            int y1 = Mathf.Min(target.height - 1, Mathf.Max(0, Mathf.RoundToInt(y)));
                            float d = ((x - i) * (x - i) + (y - j) * (y - j));
                            float c = Mathf.Exp(-d / (2 * sigma * sigma)) / (2 * Mathf.PI * sigma * sigma);
                            sum += target2[y1 * target.width + x1] * c;
                            div += c;
                        }
                    }

                    // Dividing by the sum of the weights normalizes the result, so the constant
                    // factor 1/(2*pi*sigma^2) cancels out and weights cut off at the window still
                    // add up to one.
                    pixels[j * target.width + i] = sum / div;
                }
            }
            
            target.SetPixels(pixels);
        }
    }
}
