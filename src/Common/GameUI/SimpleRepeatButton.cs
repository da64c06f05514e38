using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.GameUI
{
    /// <summary>
    /// A UI button that is held rather than clicked: it sits beside a Button, says whether a
    /// finger (or the mouse) holds it, and tells listeners when the press starts and ends.
    /// </summary>
    public class SimpleRepeatButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public delegate void OnFingerDown(int fingerId);

        /// <summary>
        /// Called with the finger id when the press starts.
        /// </summary>
        public OnFingerDown onFingerDown;

        /// <summary>
        /// Called with the finger id when the press ends.
        /// </summary>
        public OnFingerDown onFingerUp;

        /// <summary>
        /// True while the button is held.
        /// </summary>
        public bool pressed;

        /// <summary>
        /// The touch holding the button, or -1 for the mouse or no press.
        /// </summary>
        public int fingerId = -1;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
            fingerId = eventData.pointerId < 0 ? -1 : eventData.pointerId;
            if (onFingerDown != null)
            {
                onFingerDown(fingerId);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            int releasedFinger = fingerId;
            pressed = false;
            fingerId = -1;
            if (onFingerUp != null)
            {
                onFingerUp(releasedFinger);
            }
        }
    }
}
