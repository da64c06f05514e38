using UnityEngine;

/// <summary>
/// Puts its object where item is, every frame after the others have moved.
/// </summary>
public class CopyMove : MonoBehaviour
{
    public Transform item;

    void LateUpdate()
    {
        transform.position = item.position;
    }
}
