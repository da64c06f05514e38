// Stand-in for the pointer events of UnityEngine.EventSystems: the handler interfaces a UI component
// implements and the event data passed to them (the start program sends presses; there is no input module).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        // -1 for the left mouse button, the finger id for a touch.
        public int pointerId { get; set; }
    }
}
