/*
 * Orbits this object around lookTarget from touch drags made while cameraButton is pressed and the
 * component is active, keeping the pitch between xMinLimit and xMaxLimit and turning
 * rotationTarget to the same yaw. Each call also adjusts distance. If a linecast from the target
 * to the camera hits something, the camera moves in. If nothing is hit, it eases out toward
 * distanceMax, unless something lies within 3 units behind it. The x and y fields hold yaw and
 * pitch between frames, and every call rebuilds the rotation from them.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : CameraInput
{   
    public Transform lookTarget;
    public Transform rotationTarget;
    Rigidbody targetRigidbody;

    float x = 0.0f;
    float y = 0.0f;
    public float distance = 3;

    public float xSpeed = 120f;
    public float ySpeed = 120.0f;

    public Vector3 offset = new Vector3( 0f, 2f, 0f );
    public float xMinLimit = -20f;
    public float xMaxLimit = 80f;
    public float distanceMin = 1f;
    public float distanceMax = 3f;

    bool active = true;

    void Start()
    {
        // Seeds yaw (x) and pitch (y) from the starting orientation, so the first orbit frame does
        // not jump.
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        targetRigidbody = GetComponent<Rigidbody>();

        // Make the rigid body not change rotation
        if (targetRigidbody != null)
        {
            targetRigidbody.freezeRotation = true;
        }
    }

    public override void SetActive(bool active)
    {
        this.active = active;
    }

    /// <summary>
    /// The rotation is written directly and x and y are left unchanged, so while lookTarget is set,
    /// AtLateUpdate rebuilds the rotation from them. Without rot, the pitch becomes the midpoint of
    /// the limits: -20 and 80 give 30.
    /// </summary>
    public void SetMiddleOrSetRot(Vector3? rot = null)
    {
        if (rot != null)
        {
            transform.rotation = Quaternion.Euler((Vector3)rot);
        } else
        {
            transform.rotation = Quaternion.Euler((xMaxLimit + xMinLimit) / 2,
                transform.rotation.eulerAngles.y,
                transform.rotation.eulerAngles.z);      
        }    
    }

    public override void AtLateUpdate(PlayerMovement.MovementInput info)
    {        
        if (lookTarget)
        {
            // rotate
            if(cameraButton.pressed && active)
            {
                Vector2 firstTouchDiff = GetTouchDiff();

                // The horizontal change is scaled by the current distance as well as xSpeed, so a
                // farther camera sweeps more yaw per swipe. The vertical change is not.
                x -= firstTouchDiff.x * xSpeed * distance;
                y = y + firstTouchDiff.y * ySpeed;
            }

            y = ClampAngle(y, xMinLimit, xMaxLimit);
            
            Quaternion rotation = Quaternion.Euler(y, x, 0.0f);
            
            rotationTarget.eulerAngles = new Vector3(0, rotation.eulerAngles.y, 0);

            RaycastHit hit;
            float correctedDistance = 0f;
          
            if (Physics.Linecast(lookTarget.position, transform.position, out hit ))
            {
                // This reduces to 0.05 * hit.distance. With distance 3 and a hit at 1, Lerp(2, 3,
                // 0.95) is 2.95, so the distance shrinks by 0.05 this frame.
                correctedDistance = distance - Mathf.Lerp( distance - hit.distance, distance, 0.95f );
            }
            else
            {
                // This reduces to -0.05 * (distanceMax - distance), a negative value that grows
                // distance. From 2 with a max of 3, it gives -0.05, so the distance becomes 2.05.
                correctedDistance = (distance - Mathf.Lerp(distance, distanceMax, 0.05f));

                if (Physics.Raycast(transform.position, transform.forward * -1, 3))
                {
                    correctedDistance = 0;
                }
            }

            distance -= correctedDistance;
            distance = Mathf.Clamp(distance, distanceMin, distanceMax);
                        
            // The offset is added after the orbit and is not rotated, so it stays a world-space
            // shift.
            Vector3 negDistance = new Vector3(0, 0, -distance);
            Vector3 position = rotation * negDistance + lookTarget.position;

            transform.rotation = rotation;
            transform.position = position + offset;
        }
    }

    public static float ClampAngle( float angle, float min, float max )
    {
	    // Angle clamping should always end up in the 0-360 range.

	    angle = Mathf.Repeat( angle, 360 );
	    // With the defaults, min -20 becomes 340 and max stays 80. A pitch of 100 returns 80, 300
	    // returns 340, and 350 is kept, so y stays in the 0..360 range.
	    min   = Mathf.Repeat( min,   360 );
	    max   = Mathf.Repeat( max,   360 );

	    // We're trying to find out whether the angle lies outside of the min-max slice.
	    // I.e. something like this:
	    //
	    //  min  angle     max
	    //	0    200       360  OK
	    //  0    400       360  Not OK
	    //  90   85        180  Not OK
	    //  180   45       90   OK

	    //Calcute if angle is in interval
	    bool inverse = false;
	    // These are working copies, shifted down by 180 when above 180, so the comparison below
	    // stays within one half-circle.
	    float tmin = min;
	    float tangle = angle;

	    //let's the interval start with 0heck if we overlap the 0
	    if ( min > 180 )
	    {
		    inverse = !inverse; 
		    tmin -= 180;
	    }
	
	    if ( angle > 180 )
	    {
		    inverse =  !inverse; 
		    tangle   -= 180;
	    }
	
	    bool result 	= !inverse ? tangle > tmin : tangle < tmin;
	    if ( !result )
		    angle = min;

	    //General case
	    inverse = false;
	    tangle = angle;
	    float tmax = max; 
	
	    //If interval overlaps 0
	    if ( angle > 180 )
	    {
		    inverse = !inverse; 
		    tangle   -= 180;
	    }
	    if ( max  > 180 )	
	    {
		    inverse =  !inverse; 
		    tmax     -= 180;
	    }
	
	    result 	= !inverse ? tangle < tmax : tangle > tmax;
	    if ( !result )
		    angle = max;

	    return angle;
    }
}
