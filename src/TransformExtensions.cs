using UnityEngine;

/// <summary>
/// Small helpers on Transform.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// The world x of the transform.
    /// </summary>
    public static float GetPositionX(this Transform transform)
    {
        return transform.position.x;
    }

    /// <summary>
    /// The world z of the transform.
    /// </summary>
    public static float GetPositionZ(this Transform transform)
    {
        return transform.position.z;
    }
}
