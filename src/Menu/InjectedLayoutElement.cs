/*
 * At Start, writes its preferred width and height into the nearest LayoutElement on this object or
 * a parent, and does nothing if there is none.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.GameUI;

namespace Menu
{
    public class InjectedLayoutElement : MonoBehaviour
    {
        public float preferredWidth = 100f;
        public float preferredHeight = 100f;

        void Start()
        {
            LayoutElement le = GetComponentInParent<LayoutElement>();
            if (le == null)
                return;
            
            le.preferredWidth = preferredWidth;
            le.preferredHeight = preferredHeight;
        }
    }
}
