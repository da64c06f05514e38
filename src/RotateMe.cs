/*
 * Spins the object every frame in the chosen space. The rates are per second of unscaled time, so a
 * zero Time.timeScale does not stop it.
 */
using UnityEngine;

public class RotateMe : MonoBehaviour
{
    public Vector3 speed;
    public Space space = Space.Self;

    void Update()
    {
        transform.Rotate(new Vector3(speed.x * Time.unscaledDeltaTime, speed.y * Time.unscaledDeltaTime, speed.z * Time.unscaledDeltaTime), space);

    }

}
