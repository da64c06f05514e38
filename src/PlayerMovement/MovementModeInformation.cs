/*
 * Describes the player's active movement mode together with an optional mount and the mode to
 * restore afterwards. OnChange applies the mount side effects of a switch: it soft-dismounts any
 * animal this mode holds, and when this mode is None it remounts the animal stored in the return
 * mode.
 */
using UnityEngine;

namespace PlayerMovement
{
    public class MovementModeInformation
    {
        public MovementMode         movementMode;
        public bool                 saveable;
        public Rideable             mountedAnimal;
        public MovementModeInformation      movementModeToReturn;

        public void OnChange()
        {
            if (mountedAnimal)
            {
                mountedAnimal.SoftDismount();
            }
            
            // For None modes movementModeToReturn is read without a null check, so a None mode
            // needs a return mode set before this runs.
            if (movementMode == MovementMode.None && movementModeToReturn.mountedAnimal)
            {
                movementModeToReturn.mountedAnimal.Mount();
            }
        }

        public static MovementModeInformation GetSimpleType(MovementMode mode, bool saveable = true, MovementModeInformation movemenModeToReturn = null)
        {
            return new MovementModeInformation()
            {
                movementMode = mode,
                saveable = saveable,
                movementModeToReturn = movemenModeToReturn
            };
        }

        public static MovementModeInformation GetRidingMovementMode(Rideable mount, MovementModeInformation movemenModeToReturn = null)
        {
            return new MovementModeInformation()
            {
                movementMode = MovementMode.Riding,
                saveable = false,
                mountedAnimal = mount,
                movementModeToReturn = movemenModeToReturn
            };
        }
    }
}
