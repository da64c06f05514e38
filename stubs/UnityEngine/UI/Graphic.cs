// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: the base of the visible UI components; stores
// its colour (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get
            {
                RectTransform rect = GetComponent<RectTransform>();
                return rect != null ? rect : transform as RectTransform;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
