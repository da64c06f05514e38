/*
 * Base for camera look input. It reads one pointer each frame, the mouse in the editor and a touch
 * on device, and turns its movement into deltas scaled to the screen size. cameraButton decides
 * which finger counts. Subclasses override AtUpdate, AtLateUpdate and SetActive.
 */
using Common.GameUI;
using UnityEngine;

public class CameraInput : MonoBehaviour
{
    public SimpleRepeatButton cameraButton;
    /// <summary>
    /// The last pointer position, updated when a touch begins and on every move, as the base for
    /// the next delta.
    /// </summary>
    public Vector3 lastTouch;

    protected struct CurrentInputInfo
    {
        public TouchPhase phase;
        public Vector3 position;
    }

    public void SetRotateButton(SimpleRepeatButton button)
    {
        this.cameraButton = button;
    }

    public virtual void AtUpdate(PlayerMovement.MovementInput info)
    {
    }

    public virtual void AtLateUpdate(PlayerMovement.MovementInput info)
    {
    }

    public virtual void SetActive(bool active)
    {
        
    }

    protected CurrentInputInfo ConstructInputInfo()
    {
        if (Application.isEditor)
        {
            return ConstructInputInfoEditor();
        }

        return ConstructInputInfoReal();
    }

    /// <summary>
    /// Began only records the position. Moved returns the last position minus the current one,
    /// divided by screen size. On a 1000x500 screen, a move from (600,200) to (500,250) returns
    /// (0.1,-0.1). Any other phase returns zero.
    /// </summary>
    protected Vector2 GetTouchDiff()
    {
        var info = ConstructInputInfo();
        if (info.phase == TouchPhase.Began)
        {
            lastTouch = info.position;
        }

        if (info.phase == TouchPhase.Moved)
        {
            Vector3 pos = info.position;
            float diffx = (lastTouch.x - pos.x);
            float diffy = (lastTouch.y - pos.y);
            lastTouch = info.position;
            return new Vector2(diffx / Screen.width, diffy / Screen.height);
        }

        return Vector2.zero;
    }

    /// <summary>
    /// With no matching touch the struct keeps its defaults: position zero and TouchPhase.Began,
    /// the enum's zero value.
    /// </summary>
    protected CurrentInputInfo ConstructInputInfoReal()
    {
        CurrentInputInfo result = new CurrentInputInfo();
        var touchN = FindCurrentTouch();
        if (touchN.HasValue)
        {
            var touch = touchN.Value;
            result.phase = touch.phase;
            result.position = touch.position;
        }

        return result;
    }

    /// <summary>
    /// Only the left mouse button counts. A press gives Began and a held button gives Moved.
    /// Otherwise the phase keeps its default, Began.
    /// </summary>
    protected CurrentInputInfo ConstructInputInfoEditor()
    {
        CurrentInputInfo result = new CurrentInputInfo();
        if (Input.GetMouseButtonDown(0))
        {
            result.phase = TouchPhase.Began;
        }
        else if (Input.GetMouseButton(0))
        {
            result.phase = TouchPhase.Moved;
        }

        result.position = Input.mousePosition;
        return result;
    }


    /// <summary>
    /// cameraButton must be assigned first. A fingerId of -1 means the button holds no finger, so
    /// the first touch is taken. Otherwise only the touch with the matching finger id is returned,
    /// and null if there is none.
    /// </summary>
    protected Touch? FindCurrentTouch()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == cameraButton.fingerId || cameraButton.fingerId == -1)
            {
                return touch;
            }
        }

        return null;
    }
}
