/*
 * Moves a target through the air with physics forces. Each fixed step pushes along the forward
 * transform and the target's right axis, damps and caps the velocity, adds optional gravity and
 * vertical thrust, then passes the local velocity to the animator. Init must run first with
 * FlyingInitValues. It turns off the rigidbody's own gravity, registers this object with the
 * target's ColliderBridge and enables YPositionKeeper. A multiplier scales both the planar force
 * and the vertical thrust.
 */
using UnityEngine;

namespace PlayerMovement
{
    public class FlyingRigidbodyFPSController : MovementController, ColliderListener
    {
        private GameObject target;

        private Transform forwardTransform;
        private Rigidbody rigidbody;
        private Transform transform;
        FlyingInitValues initValues;

        float multipler = 1;

        float _speed = 50;
        public float speed
        {
            get
            {
                // The getter includes the multiplier, while the setter stores the raw value.
                return _speed * multipler;
            }
            set
            {
                _speed = value;
            }
        }

        float strifeSpeed = 60;

        float maxVelocity = 15;
        float dumpVelocityValue = 0.95f;

        public override void Init(PlayerMovement.InitValues values)
        {
            // Values must be FlyingInitValues, since any other type casts to null here.
            initValues = values as FlyingInitValues;
            target = initValues.target;
            forwardTransform = initValues.forwardGenerator;
            speed = initValues.speed;
            strifeSpeed = initValues.strifeSpeed;
            maxVelocity = initValues.maxVelocity;
            dumpVelocityValue = initValues.dumpVelocityValue;
            rigidbody = target.GetComponent<Rigidbody>();
            rigidbody.freezeRotation = true;
            // Engine gravity is off, so gravity comes only from the manual force in AtFixedUpdate.
            rigidbody.useGravity = false;
            transform = target.transform;

            // The target must carry both a ColliderBridge and a YPositionKeeper component.
            target.GetComponent<ColliderBridge>().Initialize(this);

            target.GetComponent<YPositionKeeper>().enabled = true;

            ResetAnimator();
        }

        void ResetAnimator()
        {
            initValues.animator.SetFloat("strafe", 0);
            initValues.animator.SetFloat("forward", 0);
        }

        //movement begins here
        public override void EnableMovement(bool enable)
        {
            if (enable)
            {
                // When enabled, rotation is frozen but position is free. When disabled, everything
                // is frozen and the body is kinematic, so forces stop moving it.
                this.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX
                    | RigidbodyConstraints.FreezeRotationZ
                    | RigidbodyConstraints.FreezeRotationY;
            }
            else
            {
                this.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            }
            this.rigidbody.isKinematic = !enable;
        }

        public override void AtFixedUpdate(InputInfo info)
        {
            if (rigidbody == null) return;
            MovementInput input = info as MovementInput;

            moving = input.moving;
            // The raw _speed is used here so the multiplier is applied only once, on the next
            // line.
            Vector3 vectorToForce = forwardTransform.forward * input.axisY * _speed + transform.right * input.axisX * strifeSpeed;
            rigidbody.AddForce(vectorToForce * multipler, ForceMode.Force);
            // Damping runs before the cap: at 0.95, a speed of 10 falls to 9.5, and anything still
            // above maxVelocity is then cut to it.
            rigidbody.velocity *= dumpVelocityValue;
            if (rigidbody.velocity.magnitude > maxVelocity)
            {
                rigidbody.velocity = rigidbody.velocity.normalized * maxVelocity;
            }


            if (initValues.addGravity)
            {
                // Multiplying by mass makes gravity act as an acceleration: gravity 3 on mass 2
                // adds a downward force of 6.
                rigidbody.AddForce(new Vector3(0, -initValues.gravity * rigidbody.mass, 0));
            }
            // Up wins when both up and down are pressed, and this thrust uses speed including the
            // multiplier.
            if (input.up)
            {
                rigidbody.AddForce(new Vector3(0, speed, 0));
            }
            else if (input.down)
            {
                rigidbody.AddForce(new Vector3(0, -speed, 0));
            }


            // Local x gives strafe and local z gives forward; dividing by speed and multiplying by
            // 4 scales them, so 12.5 forward at speed 50 gives 1.
            var localVelocity = rigidbody.transform.InverseTransformDirection(rigidbody.velocity);

            initValues.animator.SetFloat("strafe", localVelocity.x / speed * 4);
            initValues.animator.SetFloat("forward", localVelocity.z / speed * 4);
        }

        public override void AtUpdate(InputInfo info)
        {

        }

        public override void SetSpeedMultipler(float multipler)
        {
            this.multipler = multipler;
        }

        public override void IfInCollsion()
        {

        }

        #region ColliderListener

        public void OnCollisionEnter(Collision collision)
        {

        }

        public void OnTriggerEnter(Collider other)
        {

        }

        public void OnCollisionStay()
        {
            // Of all the collider events, only collision stay forwards to IfInCollsion, which does
            // nothing here.
            IfInCollsion();
        }

        public void OnTriggerStay(Collider other)
        {

        }

        public void OnTriggerExit(Collider other)
        {

        }

        #endregion
    }
}
