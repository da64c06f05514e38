/*
 * Keeps the Rideable of the object that opened or last refreshed the module, so the dismount
 * button always dismounts that object.
 */
using Common.Managers;
using Mobs;
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    public class MobRidingModule : GameplayModule
    {

        public Button dismountButton;
        public Rideable rideableScript;

        public override void Init(GameplayState gameplay)
        {
            base.Init(gameplay);

            dismountButton.onClick.AddListener(() => { DismountButton(); });
        }

        public override void OnSetActive(ModuleStartData data)
        {
            GameobjectStartData gbsd = data as GameobjectStartData;
            rideableScript = gbsd.obj.GetComponent<Rideable>();
        }

        /// <summary>
        /// Refresh repeats the activation lookup, so the module can switch to a new ridden object
        /// without being deactivated.
        /// </summary>
        public override void RefreshModule(ModuleStartData data)
        {
            GameobjectStartData gbsd = data as GameobjectStartData;
            rideableScript = gbsd.obj.GetComponent<Rideable>();
        }

        void DismountButton()
        {
            rideableScript.Dismount();
        }
    }
}
