using Common.GameUI;
using PlayerMovement;
using UnityEngine;

/// <summary>
/// An isometric view of pivot from the given height, turned by drags on the rotate button.
/// </summary>
public class IsometricCamera : CameraInput
{
    public Transform pivot;

    /// <summary>
    /// How far down the view looks, in degrees, and how many degrees a drag over the whole
    /// screen's width turns it.
    /// </summary>
    public float pitch = 45f;
    public float xSpeed = 240f;

    private float height;
    private float yaw;
    private bool active = true;

    public void Init(SimpleRepeatButton rotateButton, Transform target, float height)
    {
        SetRotateButton(rotateButton);
        pivot = target;
        this.height = height;
        // The view keeps the direction the camera had.
        yaw = transform.eulerAngles.y;
        Place();
    }

    public override void SetActive(bool active)
    {
        this.active = active;
    }

    public override void AtLateUpdate(MovementInput info)
    {
        if (cameraButton != null && cameraButton.pressed && active)
        {
            yaw -= GetTouchDiff().x * xSpeed;
        }

        Place();
    }

    /// <summary>
    /// Puts the camera height above the pivot, looking down at it by pitch from the yaw side.
    /// </summary>
    private void Place()
    {
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
        transform.position = pivot.position + transform.rotation * new Vector3(0f, 0f, -height / Mathf.Sin(pitch * Mathf.Deg2Rad));
    }
}
