/*
 * Holds the settings for the rigidbody flying controller: force speeds, a velocity cap, a velocity
 * damping factor applied every fixed step, and a gravity value. Two presets fill them for flying
 * and swimming. The short constructor leaves them all at 0 until SetValues is called.
 */
using UnityEngine;

namespace PlayerMovement
{
    public class FlyingInitValues : RigidbodyControllerInit
    {
        public float speed;
        public float strifeSpeed;
        public float maxVelocity;
        public float dumpVelocityValue;
        public float gravity;

        public FlyingInitValues(GameObject target, Animator animator, Transform forwardGenerator, bool addGravity, float speed, float strifeSpeed, float maxVelocity, float dumpVelocityValue, float gravity) : base(target, animator, forwardGenerator, addGravity)
        {
            SetValues(speed, strifeSpeed, maxVelocity, dumpVelocityValue, gravity);
        }

        public FlyingInitValues(GameObject target, Animator animator, Transform forwardGenerator, bool addGravity) : base(target, animator, forwardGenerator, addGravity)
        {

        }

        public static FlyingInitValues GetBasicFlying(GameObject target, Animator animator, Transform forwardGenerator, bool addGravity)
        {
            // Flying: forward 50, strafe 60, cap 15, 95% of velocity kept each step, and no
            // gravity.
            return new FlyingInitValues(target, animator, forwardGenerator, addGravity,
                50, 60, 15f, 0.95f, 0f);
        }

        public static FlyingInitValues GetBasicSwiming(GameObject target, Animator animator, Transform forwardGenerator, bool addGravity)
        {
            // Swimming is slower, damps far less at 0.999, and sinks with gravity 3 when
            // addGravity is set.
            return new FlyingInitValues(target, animator, forwardGenerator, addGravity,
               38, 50, 12, 0.999f, 3);
        }

        public void SetValues(float speed, float strifeSpeed, float maxVelocity, float dumpVelocityValue, float gravity)
        {
            this.speed = speed;
            this.strifeSpeed = strifeSpeed;
            this.maxVelocity = maxVelocity;
            this.dumpVelocityValue = dumpVelocityValue;
            this.gravity = gravity;
        }

    }
}
