/*
 * Caches the Mob and its optional Pettable, Rideable and Chattable components from the start data,
 * then RefreshButtons decides which buttons show. Petting uses a hold button polled in Update and
 * limited by petButtonClickInterval. Every other button acts on the mob and then calls
 * RefreshButtons, so visibility follows taming, mounting and following. The tamed indicator shown
 * on activation is hidden on deactivation or on mounting.
 */
using Common.GameUI;
using Common.Managers;
using Mobs;
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    public class MobInteractionModule : GameplayModule
    {
        public SimpleRepeatButton petButton;
        public Button rideButton;
        public Button followButton;
        public float petButtonClickInterval = 0.5f;

        public Button chatButton;

        /// <summary>
        /// Accumulates seconds since the last accepted pet and is reset only when a pet goes
        /// through.
        /// </summary>
        private float timeSinceLastPetClick;
        private Mob mobToInteract;
        private Pettable pettableScript;
        private Rideable rideableScript;
        private Chattable chattableScript;
        public Image mobFollowIcon;
        public Sprite mobFollowSprite;
        public Sprite mobUnfollowSprite;
        
        public override void Init(GameplayState gameplay)
        {
            base.Init(gameplay);

            rideButton.onClick.AddListener(() => { RideButton(); });
            followButton.onClick.AddListener(() => { FollowButton(); });
            chatButton.onClick.AddListener(() => { ChatButton(); });
        }

        public override void OnSetActive(ModuleStartData data)
        {
            GameobjectStartData gbsd = data as GameobjectStartData;
            mobToInteract = gbsd.obj.GetComponent<Mob>();
            pettableScript = mobToInteract.GetComponent<Pettable>();
            rideableScript = mobToInteract.GetComponent<Rideable>();
            chattableScript = mobToInteract.GetComponent<Chattable>();

            if (pettableScript != null)
            {
                pettableScript.ShowTamedIndicator();
            }

            RefreshButtons();
        }

        private void RefreshButtons()
        {
            // With a Pettable present, exactly one of pet and follow is shown, depending on
            // taming; without one, neither is shown.
            petButton.gameObject.SetActive(pettableScript != null && !pettableScript.isTamed);
            followButton.gameObject.SetActive(pettableScript != null && pettableScript.isTamed);

            if (followButton.gameObject.activeSelf)
            {
                // Shows the unfollow sprite while the mob already follows the player, otherwise
                // the follow sprite.
                mobFollowIcon.sprite = mobToInteract.isFollowingPlayer ? mobUnfollowSprite : mobFollowSprite; 
            }

            bool playerIsMounting = WorldSupervisor.instance.GetPlayerScript().currentMovementMode ==
                                    PlayerMovement.MovementMode.Riding;
            // Riding needs a rideable mob that is not already mounted and a tamed Pettable, and
            // the player must not already be riding.
            rideButton.gameObject.SetActive(rideableScript != null
                                            && !rideableScript.isMounted
                                            && pettableScript != null && pettableScript.isTamed && !playerIsMounting);

            // Chat also depends on a global settings switch, not only on the mob having a
            // Chattable.
            chatButton.gameObject.SetActive(chattableScript != null
                                            && Manager.Get<ModelManager>().chatbotSettings.IsWebChatBotEnabled());
        }

        void Update()
        {
            timeSinceLastPetClick += Time.deltaTime;
            // Polling the pressed flag each frame makes holding the button repeat petting.
            if (petButton.gameObject.activeSelf && petButton.pressed)
            {
                PetButton();
            }
        }

        public override void OnDeactivate()
        {
            if (pettableScript != null)
                pettableScript.HideTamedIndicator();
        }

        void PetButton()
        {
            // With an interval of 0.5, holding for two seconds lets about four Tame calls through.
            if (timeSinceLastPetClick < petButtonClickInterval) return;
            timeSinceLastPetClick = 0f;

            pettableScript.Tame();

            // Refreshing right away lets the buttons reflect whatever Tame changed, such as
            // swapping pet for follow and ride.
            RefreshButtons();
        }

        void RideButton()
        {
            rideableScript.Mount();

            if (pettableScript != null)
                pettableScript.HideTamedIndicator();

            RefreshButtons();
        }

        void ChatButton()
        {
            chattableScript.OnTalkClicked();
            RefreshButtons();
        }

        void FollowButton()
        {
            mobToInteract.SwitchFollow();
            RefreshButtons();
        }

        public override Vector3 GetModelPosition()
        {
            return mobToInteract.transform.position;
        }
    }
}
