using UnityEngine;

namespace PlayerMovement
{
    /// <summary>
    /// Walking on land. The input moves the player along the ground plane, forward as the
    /// forward generator looks and sideways to its right, by setting the body's horizontal
    /// velocity. With gravity, the YPositionKeeper on the target keeps the player standing on
    /// the ground; a jump lets go of the ground and gravity brings the body back.
    /// </summary>
    public class RigidbodyPlayerController : MovementController
    {
        private RigidbodyControllerInit initValues;
        private Rigidbody rigidbody;
        private Transform transform;
        private Transform forwardTransform;

        private float multipler = 1;

        private float speed = 5;
        private float strifeSpeed = 4;
        private float jumpSpeed = 5;
        private bool jumping;
        private YPositionKeeper keeper;

        public override void Init(InitValues values)
        {
            initValues = values as RigidbodyControllerInit;
            forwardTransform = initValues.forwardGenerator;
            transform = initValues.target.transform;
            rigidbody = initValues.target.GetComponent<Rigidbody>();
            rigidbody.freezeRotation = true;
            // On land the YPositionKeeper is the gravity: it holds the body on the ground below
            // it, so the body itself falls no more.
            rigidbody.useGravity = false;

            // Walking listens to no collision; this also detaches a flying controller that
            // listened before.
            initValues.target.GetComponent<ColliderBridge>().Initialize(null);

            keeper = initValues.target.GetComponent<YPositionKeeper>();
            keeper.keepAtGround = initValues.addGravity;
            keeper.enabled = true;

            initValues.animator.SetFloat("strafe", 0);
            initValues.animator.SetFloat("forward", 0);
        }

        public override void EnableMovement(bool enable)
        {
            if (enable)
            {
                rigidbody.constraints = RigidbodyConstraints.FreezeRotationX
                    | RigidbodyConstraints.FreezeRotationZ
                    | RigidbodyConstraints.FreezeRotationY;
            }
            else
            {
                rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            }
            rigidbody.isKinematic = !enable;
        }

        public override void AtFixedUpdate(InputInfo info)
        {
            MovementInput input = info as MovementInput;
            if (rigidbody == null || input == null)
            {
                return;
            }

            moving = input.moving;

            Vector3 forward = forwardTransform.forward.WithY(0f).normalized;
            Vector3 right = forwardTransform.right.WithY(0f).normalized;
            Vector3 velocity = (forward * input.axisY * speed + right * input.axisX * strifeSpeed) * multipler;
            rigidbody.velocity = velocity.WithY(rigidbody.velocity.y);
            if (input.jumpButton && !jumping)
            {
                jumping = true;
                keeper.keepAtGround = false;
                rigidbody.useGravity = true;
                rigidbody.velocity = velocity.WithY(jumpSpeed);
            }
            else if (jumping && rigidbody.velocity.y <= 0f
                && Physics.Raycast(transform.position + Vector3.up, Vector3.down, 1.5f, LayerConst.GetFurnitureMask()))
            {
                // Landed: the keeper holds the body on the ground again.
                jumping = false;
                keeper.keepAtGround = initValues.addGravity;
                rigidbody.useGravity = false;
                rigidbody.velocity = velocity;
            }

            var localVelocity = transform.InverseTransformDirection(velocity);
            initValues.animator.SetFloat("strafe", localVelocity.x / speed);
            initValues.animator.SetFloat("forward", localVelocity.z / speed);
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
    }
}
