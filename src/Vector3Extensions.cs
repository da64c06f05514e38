using UnityEngine;

/// <summary>
/// Small helpers on Vector3.
/// </summary>
public static class Vector3Extensions
{
    /// <summary>
    /// A copy of the vector with y replaced.
    /// </summary>
    public static Vector3 WithY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    /// <summary>
    /// A copy of the vector with (x, y, z) added.
    /// </summary>
    public static Vector3 Add(this Vector3 vector, float x, float y, float z)
    {
        return new Vector3(vector.x + x, vector.y + y, vector.z + z);
    }

    /// <summary>
    /// Multiplies axis by axis.
    /// </summary>
    public static Vector3 MulEveryAxis(this Vector3 vector, Vector3 other)
    {
        return new Vector3(vector.x * other.x, vector.y * other.y, vector.z * other.z);
    }

    /// <summary>
    /// Divides axis by axis, e.g. to cancel a parent's scale.
    /// </summary>
    public static Vector3 DivEveryAxis(this Vector3 vector, Vector3 other)
    {
        return new Vector3(vector.x / other.x, vector.y / other.y, vector.z / other.z);
    }

    /// <summary>
    /// The largest of x, y and z.
    /// </summary>
    public static float BiggestAxis(this Vector3 vector)
    {
        return Mathf.Max(vector.x, Mathf.Max(vector.y, vector.z));
    }

    /// <summary>
    /// The distance between the two points.
    /// </summary>
    public static float DistanceTo(this Vector3 vector, Vector3 other)
    {
        return Vector3.Distance(vector, other);
    }
}
