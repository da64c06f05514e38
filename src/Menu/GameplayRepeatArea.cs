/*
 * A SimpleRepeatArea that also carries a GameplayButtons value in buttonType.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.GameUI;

namespace Menu
{
    public class GameplayRepeatArea : SimpleRepeatArea {

        public GameplayButtons buttonType;
    }
}
