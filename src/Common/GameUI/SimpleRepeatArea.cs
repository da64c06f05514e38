using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.GameUI
{
    /// <summary>
    /// A screen area that is held, such as the jump or fly up/down area: it says whether a finger
    /// (or the mouse) holds it.
    /// </summary>
    public class SimpleRepeatArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// True while the area is held.
        /// </summary>
        public bool pressed;

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            pressed = false;
        }
    }
}
