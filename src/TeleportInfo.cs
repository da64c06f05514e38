/*
 * Holds a teleport target as a position and a yaw angle in degrees that can be applied to an
 * object.
 */
using UnityEngine;

public struct TeleportInfo
{

    public Vector3 position;
    public float yRot;

    public TeleportInfo(Vector3 position, float yRot)
    {
        this.position = position;
        this.yRot = yRot;
    }

    public void ApplyOnGameObject(GameObject obj)
    {

        obj.transform.position = this.position;
        // Rotates about world up only, so pitch and roll are reset to zero.
        obj.transform.rotation = Quaternion.AngleAxis(yRot, Vector3.up);
    }

}
