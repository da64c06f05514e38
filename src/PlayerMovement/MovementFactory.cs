/*
 * Builds a ready-to-use movement controller for a requested movement mode. Walking, riding and
 * none share one rigidbody land controller created with gravity on. Flying and swimming share the
 * flying controller and differ only in their preset init values. Every controller is initialized
 * before it is returned, so callers can drive it immediately.
 */
using UnityEngine;


namespace PlayerMovement
{
    public class RigidbodyControllerInit : InitValues
    {
        public Transform    forwardGenerator;
        public GameObject   target;
        public Animator     animator;

        public bool         addGravity;

        public RigidbodyControllerInit(GameObject target, Animator animator, Transform forwardGenerator, bool addGravity)
        {
            this.target             = target;
            this.forwardGenerator   = forwardGenerator;
            this.addGravity         = addGravity;
            this.animator           = animator;
        }
    }
    
    public class MovementFactory
    {
        // Create the specified movement controller. the movement controller already comes initialized
        public static MovementController GetMovementFromType(MovementModeInformation mode, GameObject target, Animator animator, Transform forwardPointer)
        {
            // Animator layer 1 is reset to zero weight on every switch, so only the swimming
            // branch leaves it active; without this reset, the weight set for swimming would carry
            // over into later modes.
            animator.SetLayerWeight(1, 0);
            switch (mode.movementMode)
            {
                case MovementMode.Walking:
                case MovementMode.Riding:
                case MovementMode.None:
                    return GetLandController(target, animator, forwardPointer);
                case MovementMode.Flying:
                    return GetFlyController(FlyingInitValues.GetBasicFlying(target, animator, forwardPointer, false));
                case MovementMode.Swimming:
                    animator.SetLayerWeight(1, 1);
                    return GetFlyController(FlyingInitValues.GetBasicSwiming(target, animator, forwardPointer, true));
            }

            // Reached only for enum values that have no case, so those callers get null instead of
            // a controller.
            return null;
        }

        static MovementController GetFlyController(FlyingInitValues init)
        {
            FlyingRigidbodyFPSController controller = new FlyingRigidbodyFPSController();
            controller.Init(init);
            return controller;
        }

        static MovementController GetLandController(GameObject target, Animator animator, Transform forwardPointer)
        {
            RigidbodyPlayerController controller = new RigidbodyPlayerController();
            controller.Init(new RigidbodyControllerInit(target, animator, forwardPointer, true));
            return controller;
        }
    }
}
