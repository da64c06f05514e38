using System;
using UnityEngine;

namespace WorldGenerator
{
    /// <summary>
    /// Integer 2D position, used for pixels of the sector textures and for grid positions.
    /// </summary>
    [Serializable]
    public struct Vector2i : IEquatable<Vector2i>
    {
        public int x;
        public int y;

        public Vector2i(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2i operator +(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x + b.x, a.y + b.y);
        }

        public static Vector2i operator -(Vector2i a, Vector2i b)
        {
            return new Vector2i(a.x - b.x, a.y - b.y);
        }

        public static Vector2i operator /(Vector2i a, int divider)
        {
            return new Vector2i(a.x / divider, a.y / divider);
        }

        public static Vector2i operator +(Vector2i a, int value)
        {
            return new Vector2i(a.x + value, a.y + value);
        }

        public static bool operator ==(Vector2i a, Vector2i b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Vector2i a, Vector2i b)
        {
            return !(a == b);
        }

        public bool Equals(Vector2i other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Vector2i other && this == other;
        }

        public override int GetHashCode()
        {
            return (x * 397) ^ y;
        }

        public override string ToString()
        {
            return $"({x}, {y})";
        }

        public static Vector2i RoundVec2(Vector2 vector)
        {
            return new Vector2i(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y));
        }

        public static Vector2i FloorVec2(Vector2 vector)
        {
            return new Vector2i(Mathf.FloorToInt(vector.x), Mathf.FloorToInt(vector.y));
        }

        /// <summary>
        /// World position to a grid position: world x goes to x and world z to y.
        /// </summary>
        public static Vector2i RoundVec3(Vector3 vector)
        {
            return new Vector2i(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.z));
        }

        public Vector2 ToVec2()
        {
            return new Vector2(x, y);
        }

        /// <summary>
        /// On the ground plane: x stays x and y becomes z.
        /// </summary>
        public Vector3 GetVec3()
        {
            return new Vector3(x, 0, y);
        }
    }
}
