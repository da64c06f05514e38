using System;

/// <summary>
/// Remote settings of the touch input.
/// </summary>
[Serializable]
public class InputSettings
{
    /// <summary>
    /// How far, as a fraction of the screen, a drag must go before it turns the camera.
    /// </summary>
    public float cameraMoveDelta;

    /// <summary>
    /// How long, in seconds, the player must look at a structure before it is highlighted.
    /// </summary>
    public float highlightTime;

    public float GetCameraMoveDelta()
    {
        return cameraMoveDelta;
    }

    public float GetHighlightTime()
    {
        return highlightTime;
    }
}
