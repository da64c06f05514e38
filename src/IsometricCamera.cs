using Common.GameUI;
using UnityEngine;

/// <summary>
/// An isometric view of pivot from the given height, turned by drags on the rotate button.
/// </summary>
public class IsometricCamera : CameraInput
{
    public Transform pivot;

    public void Init(SimpleRepeatButton rotateButton, Transform target, float height)
    {
        throw new System.NotImplementedException();
    }
}
