/*
 * Turns drags of the camera button into orbit angles and writes them to the main transform's
 * rotation on each late update. A drag must first pass a minimum distance from the input settings.
 * After that, motion of any size rotates until the button is released. Yaw x is unbounded, and
 * pitch y is clamped.
 */
using UnityEngine;
using PlayerMovement;
using Common.Gameplay;
using Common.Managers;

/// <summary>
/// Controls camera rotation
/// </summary>
public class MouseLookController : CameraInput
{
    public float cameraMoveMinDelta { get { return Manager.Get<ModelManager>().inputSettings.GetCameraMoveDelta(); } }

    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2
    }

    public Transform mainTransform;


    public float mouseSensitivityX = 2f;
    public float mouseSensitivityY = 1f;

    public float xSpeed = 240f;
    public float ySpeed = 120f;

    public float xMinLimit = -80f;
    public float xMaxLimit = 75f;

    public float x;
    public float y;

    private bool hasMoved;

    private Camera mainCamera;

    bool active = true;

    void Start()
    {
        // Freezing physics rotation keeps collisions from turning the body against the rotation
        // set in AtLateUpdate.
        if (mainTransform.GetComponent<Rigidbody>())
        {
            mainTransform.GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    public override void SetActive(bool active)
    {
        this.active = active;
    }

    void OnEnable()
    {
        active = true;
    }

    public override void AtLateUpdate(MovementInput info)
    {
        if (mainCamera == null)
        {
            // The first call only caches the camera and skips rotating for that frame.
            mainCamera = CameraCache.mainCamera;
            return;
        }

        if (cameraButton == null || !active)
        {
            hasMoved = false;
            return;
        }

        if (cameraButton.pressed && active)
        {
            Vector2 diff = GetTouchDiff();
            // This is a dead zone: drags below the threshold are ignored until one passes it, and
            // then hasMoved lets even tiny motion through until release.
            if (diff.magnitude < cameraMoveMinDelta && !hasMoved)
            {
                return;
            }
            hasMoved = true;
            // A horizontal drag of 0.01 with xSpeed 240 lowers the yaw by 2.4 degrees.
            x -= diff.x * xSpeed;

            y += diff.y * ySpeed;
        }
        else if (!cameraButton.pressed)
        {
            hasMoved = false;
        }

        // Pitch y is kept between xMinLimit and xMaxLimit, which are -80 and 75 by default.
        y = MouseOrbitImproved.ClampAngle(y, xMinLimit, xMaxLimit);
        Quaternion rotation = Quaternion.Euler(y, x, 0);


        mainTransform.rotation = rotation;
    }
}
