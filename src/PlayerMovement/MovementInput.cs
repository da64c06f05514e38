/*
 * Per-frame movement input: two analog axes plus jump and vertical up and down flags. The
 * constructor leaves crouch and run at false.
 */
using UnityEngine;

namespace PlayerMovement
{
    public class MovementInput : InputInfo
    {
        public float axisX;
        public float axisY;
        public bool jumpButton;
        public bool crouch;
        public bool run;
        public bool up, down;

        public MovementInput(float axisX, float axisY, bool jumbButton, bool up, bool down)
        {
            this.axisX = axisX;
            this.axisY = axisY;
            this.jumpButton = jumbButton;
            this.up = up;
            this.down = down;
        }

        /// <summary>
        /// Any nonzero axis counts as moving, so even an axis of 0.001 sets it.
        /// </summary>
        public bool moving { get { return Mathf.Abs(axisX) > 0 || Mathf.Abs(axisY) > 0; } }

        public Vector3 GetXYVec()
        {
            return new Vector3(axisX, 0, axisY);
        }

    }
}
