/*
 * Destroys a GameObject unless it is null or already destroyed.
 */
using UnityEngine;

public static class DestroyUtil
{
    public static void DestroyIfNotNull(GameObject gameObject)
    {
        if (gameObject != null)
        {
            Object.Destroy(gameObject);
        }
    }
}
