using Common.GameUI;
using UnityEngine;

namespace Common.Gameplay
{
    /// <summary>
    /// Reads the on-screen stick: while its button is held, the offset of the finger (or the
    /// mouse) from where the press started, divided by the stick's radius and clamped to length 1.
    /// </summary>
    public class UniversalAnalogInput
    {
        private readonly AnalogController analogController;
        private readonly SimpleRepeatButton analogButton;
        private Vector2 pressPosition;

        public UniversalAnalogInput(AnalogController analogController, SimpleRepeatButton analogButton)
        {
            this.analogController = analogController;
            this.analogButton = analogButton;
            if (analogButton != null)
            {
                analogButton.onFingerDown += OnPress;
            }
        }

        public bool IsAnalogNull()
        {
            return analogController == null || analogButton == null;
        }

        public Vector2 CalculatePosition()
        {
            if (!analogButton.pressed)
            {
                return Vector2.zero;
            }

            Vector2 offset = (GetPointerPosition(analogButton.fingerId) - pressPosition) / analogController.radius;
            return Vector2.ClampMagnitude(offset, 1f);
        }

        private void OnPress(int fingerId)
        {
            pressPosition = GetPointerPosition(fingerId);
        }

        private static Vector2 GetPointerPosition(int fingerId)
        {
            for (int i = 0; fingerId != -1 && i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).fingerId == fingerId)
                {
                    return Input.GetTouch(i).position;
                }
            }

            return Input.mousePosition;
        }
    }
}
