/*
 * Defines the shared contract for every player movement mode, so callers can initialize, toggle
 * and drive any controller each frame without knowing its concrete type.
 */
using UnityEngine;

namespace PlayerMovement
{
    public abstract class MovementController
    {
        public bool moving;

        public abstract void Init(InitValues values);

        public abstract void IfInCollsion();

        public abstract void EnableMovement(bool enable);

        public abstract void AtFixedUpdate(InputInfo info);

        public abstract void AtUpdate(InputInfo info);

        public abstract void SetSpeedMultipler(float multipler);
    }
}
