/*
 * Each LateUpdate, this eases its rotation toward followedObject on the allowed axes. A disallowed
 * axis targets this object's own current angle. lastRot holds the previous result and is the start
 * of each interpolation.
 */
using UnityEngine;

public class RotationFollower : MonoBehaviour
{
    public bool allowX = false;
    public bool allowY = false;
    public bool allowZ = false;

    public GameObject followedObject;

    private Quaternion lastRot;

    private float damping = 5;

    private void Awake()
    {
        lastRot = transform.rotation;
    }

    void LateUpdate()
    {
        // The factor is Time.deltaTime * 5. At 60 fps that is about 0.083, so roughly 8% of the
        // remaining angle is covered each frame.
        transform.rotation = Quaternion.Lerp(lastRot,
            Quaternion.Euler(GetCurrentRot()),
            Time.deltaTime * damping);

        lastRot = transform.rotation;
    }

    public void OverrideFollowedRotation(Vector3 rot)
    {
        // Both lastRot and the followed angles become rot, so the next frame interpolates from rot
        // toward rot on the allowed axes and snaps instead of easing.
        lastRot = Quaternion.Euler(rot);
        followedObject.transform.eulerAngles = rot;
    }

    Vector3 GetCurrentRot()
    {
        return new Vector3(allowX ? followedObject.transform.eulerAngles.x : transform.eulerAngles.x,
            allowY ? followedObject.transform.eulerAngles.y : transform.eulerAngles.y,
            allowZ ? followedObject.transform.eulerAngles.z : transform.eulerAngles.z);
    }
}
