using UnityEngine;
using UnityEngine.UI;

namespace Common.GameUI
{
    /// <summary>
    /// A button face with two icons: the first shows while the button's action is possible
    /// ("enabled"), the second while it is not ("disabled").
    /// </summary>
    public class TwoIcons : MonoBehaviour
    {
        public Image first;
        public Image second;

        public void SetFirst(Sprite sprite)
        {
            first.sprite = sprite;
        }

        /// <summary>
        /// Shows the icon of the named state, "enabled" or "disabled".
        /// </summary>
        public void Swap(string stateName)
        {
            bool enabledState = stateName == "enabled";
            first.gameObject.SetActive(enabledState);
            second.gameObject.SetActive(!enabledState);
        }
    }
}
