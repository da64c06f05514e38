using UnityEngine;

/// <summary>
/// Turns its object the way item is turned, every frame after the others have moved.
/// </summary>
public class CopyRotation : MonoBehaviour
{
    public Transform item;

    void LateUpdate()
    {
        transform.rotation = item.rotation;
    }
}
