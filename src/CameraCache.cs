using UnityEngine;

/// <summary>
/// The scene's main camera, found once and kept: code that switches the camera object off for
/// a while still reaches it here, where Camera.main would give null.
/// </summary>
public static class CameraCache
{
    private static Camera _mainCamera;

    public static Camera mainCamera
    {
        get
        {
            // A destroyed camera compares equal to null, so a new scene's camera is found again.
            if (_mainCamera == null)
            {
                _mainCamera = Camera.main;
            }

            return _mainCamera;
        }
    }
}
