using System;
using System.Collections.Generic;
using UnityEngine;

namespace WorldGenerator
{
    /// <summary>
    /// A district: one land polygon of the generated sector as the world keeps it. Positions are
    /// pixels of the sector textures; the outline runs around the centroid.
    /// </summary>
    [Serializable]
    public class SimplePolygon
    {
        public int id;
        public Vector2i centroid;
        public List<Vector2i> corners = new List<Vector2i>();

        [NonSerialized]
        public Vector3 realWorldPosition;

        // The texture pixels inside the outline, made by Init.
        [NonSerialized]
        private List<Vector2i> pixels;

        public SimplePolygon()
        {
        }

        public SimplePolygon(int id, Polygon polygon)
        {
            this.id = id;
            centroid = polygon.position;
            foreach (var corner in polygon.corners)
            {
                corners.Add(corner.position);
            }

            corners.Sort((a, b) => Angle(a).CompareTo(Angle(b)));
        }

        private float Angle(Vector2i point)
        {
            return Mathf.Atan2(point.y - centroid.y, point.x - centroid.x);
        }

        /// <summary>
        /// Finds the pixels inside the outline (even-odd rule on the bounding box).
        /// </summary>
        public void Init()
        {
            pixels = new List<Vector2i>();
            if (corners.Count == 0)
            {
                return;
            }

            int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            foreach (var corner in corners)
            {
                minX = Mathf.Min(minX, corner.x);
                minY = Mathf.Min(minY, corner.y);
                maxX = Mathf.Max(maxX, corner.x);
                maxY = Mathf.Max(maxY, corner.y);
            }

            for (int x = minX; x <= maxX; x++)
            {
                for (int y = minY; y <= maxY; y++)
                {
                    if (IsInside(x, y))
                    {
                        pixels.Add(new Vector2i(x, y));
                    }
                }
            }
        }

        public bool IsInside(int x, int y)
        {
            bool inside = false;
            for (int i = 0, j = corners.Count - 1; i < corners.Count; j = i++)
            {
                Vector2i a = corners[i];
                Vector2i b = corners[j];
                if ((a.y > y) != (b.y > y) &&
                    x < (float)(b.x - a.x) * (y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        /// <summary>
        /// The world chunks that hold pixels of this district (after Init).
        /// </summary>
        public IEnumerable<ChunkIndex> GetChunks()
        {
            HashSet<ChunkIndex> chunks = new HashSet<ChunkIndex>();
            foreach (var pixel in pixels)
            {
                chunks.Add(ChunkIndex.ChunkIndexFromGlobalGrid(pixel));
            }

            return chunks;
        }
    }
}
