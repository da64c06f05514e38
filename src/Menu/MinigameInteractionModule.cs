/*
 * Shows a use button and ticket cost for the TapMinigame on the activating object. The button
 * forwards to its Interact method. The panel follows the minigame's transform, or the origin when
 * no minigame is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    public class MinigameInteractionModule : GameplayModule
    {
        public TapMinigame minigame;
        public Button useButton;
        public Text costText;

        public override void Init(GameplayState gameplay)
        {
            base.Init(gameplay);

            useButton.onClick.AddListener(() => { UseButton(); });
        }

        public override void OnSetActive(ModuleStartData data)
        {
            GameobjectStartData gbsd = data as GameobjectStartData;
            minigame = gbsd.obj.GetComponent<TapMinigame>();
            // Prefixing an empty string converts the numeric cost to text.
            costText.text = string.Empty + minigame.ticketCost;
        }

        public void UseButton()
        {
            minigame.Interact();
        }

        public override Vector3 GetModelPosition()
        {
            if (minigame)
                return minigame.transform.position;
            else return Vector3.zero;
        }
    }
}
