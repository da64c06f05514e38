/*
 * Serializable camera settings passed to the camera modes. FPSCamera reads offset, and TPSCamera
 * reads the distance range and the pitch limits.
 */
using UnityEngine;

[System.Serializable]
public class CameraConfiguration
{
    [Header("First Person Setting")]
    public Vector3 offset;

    [Header("Third Person Setting")]
    public float distanceMin = 3f;
    public float distanceMax = 4f;
    public float xMinLimit = -20f;
    public float xMaxLimit = 80f;

    /// <summary>
    /// Builds the player's settings in code. The distances here, 1 to 3, differ from the field
    /// defaults of 3 to 4.
    /// </summary>
    public static CameraConfiguration DefaultPlayerCameraConfig()
    {
        return new CameraConfiguration {
            offset = new Vector3(0,1.8f,0.15f),
            distanceMin = 1f,
            distanceMax = 3f,
            xMinLimit = -20f,
            xMaxLimit = 80f
        };
    }
}
