/*
 * Every frame after the Update calls, snaps the object's X and Z to multiples of rounding and
 * forces its Y angle to keepedY, leaving height and the other angles alone.
 */
using UnityEngine;

public class RoundPosition : MonoBehaviour {
    public float keepedY;
    public float rounding = 1;

    private void LateUpdate() {
        transform.position = new Vector3(RoundToNearest(transform.position.x, rounding), transform.position.y, RoundToNearest(transform.position.z, rounding));
        Vector3 euler = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Euler(euler.WithY(keepedY));
    }

    public static float RoundToNearest(float value, float roundTo) {
        // With a roundTo of 0.5, 2.6 becomes 5.2, then 5, then 2.5.
        return Mathf.Round(value / roundTo) * roundTo;
    }
}
