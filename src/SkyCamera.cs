/*
 * Keeps a single SkyCamera, destroying later duplicates, and points both its rotation and movement
 * copiers at one target transform.
 */
using UnityEngine;

public class SkyCamera : MonoBehaviour
{
    public static SkyCamera instance;

    public CopyRotation copyRot;
    public CopyMove copyMove;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void SetTarget(Transform target)
    {
        copyRot.item = target;
        copyMove.item = target;
    }
}
