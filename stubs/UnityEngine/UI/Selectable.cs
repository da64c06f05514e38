// Stand-in for UnityEngine.UI.Selectable: the base of the interactive UI widgets.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
    }
}
