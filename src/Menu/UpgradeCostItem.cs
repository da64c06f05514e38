/*
 * Unity component exposing one Image and one Text reference, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    public class UpgradeCostItem : MonoBehaviour
    {
        public Image resourceIcon;
        public Text resourceCostText;
    }
}
