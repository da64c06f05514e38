/*
 * Moves toward a point height units above and distance units behind the target, or in front when
 * followBehind is false, measured in the target's local space. It then turns to face the target
 * using the target's up vector, either by smoothing or at once with LookAt.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;

    // Update is called once per frame
    void Update()
    {
        Vector3 wantedPosition;
        if (followBehind)
        {
            // TransformPoint also applies the target's scale, so a scaled target changes the real
            // offset.
            wantedPosition = target.TransformPoint(0, height, -distance);
        }
        else
        {
            wantedPosition = target.TransformPoint(0, height, distance);
        }
        // Vector3.Lerp clamps t to 1. With damping 5 at 60 fps, t is about 0.083, which covers 8%
        // of the gap each frame. It never quite arrives while the target keeps moving.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {            
            // The look direction uses the position just updated above, so rotation and movement
            // stay consistent within the frame.
            Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);            
        }
        else transform.LookAt(target, target.up);
    }
}
