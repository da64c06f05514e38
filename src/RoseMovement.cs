/*
 * Moves its object along a rose curve around startPosition in the local XY plane, advancing the
 * angle by speed each second.
 */
using UnityEngine;

public class RoseMovement : MonoBehaviour
{
    //Source: https://pl.wikipedia.org/wiki/R%C3%B3%C5%BCa_(matematyka)
    public float r = 1;             //promień
    public float k;                 //liczba płatków
    public float speed = 1f;

    private float angle;
    public Vector3 startPosition;
    /// <summary>
    /// This field hides the component's built-in enabled, so Update keeps running and returns early
    /// while it is false.
    /// </summary>
    public bool enabled = true;

    private void Awake()
    {

    }

    /// <summary>
    /// With r 1 and k 3, angle 0 gives startPosition plus (1,0,0), and angle π/6 gives
    /// startPosition itself, because cos(π/2) is 0.
    /// </summary>
    public Vector3 GetPosition()
    {
        float newX = startPosition.x + Mathf.Cos(k * angle) * Mathf.Cos(angle) * r;
        float newY = startPosition.y + Mathf.Cos(k * angle) * Mathf.Sin(angle) * r;
        float newZ = startPosition.z;

        return new Vector3(newX, newY, newZ);
    }

    void Update()
    {
        if(!enabled)
        {
            return;
        }
        this.transform.localPosition = GetPosition();
        this.angle += this.speed * Time.deltaTime;
    }
}
