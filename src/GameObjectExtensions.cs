using UnityEngine;

/// <summary>
/// Small helpers on GameObject.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// The component T of the object, disabled or not; added when the object has none.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }

        return component;
    }

    /// <summary>
    /// Whether the object itself is switched on.
    /// </summary>
    public static bool IsActive(this GameObject gameObject)
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Puts the object and all its children on the layer.
    /// </summary>
    public static void SetLayerRecursively(this GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }
}
