namespace Menu
{
    using System.Collections.Generic;
    using Common.GameUI;
    using Common.Managers;
    using Common.Managers.States;
    using PlayerMovement;

    /// <summary>
    /// The state of walking the world. Its screen shows the buttons that fit what the player does
    /// now (movement mode, camera, what is in sight, the player mode) and the player mode's
    /// modules.
    /// </summary>
    public class GameplayState : LowPolyState<GameplayStateConnector>
    {
        /// <summary>
        /// Whether the debug buttons (debug fly, remove ads, test world) and the debug and
        /// teleport panels are shown.
        /// </summary>
        public bool showDebugButtons;

        /// <summary>
        /// The connector's modules, found when the connector is set up.
        /// </summary>
        private GameplayModule[] modules;

        /// <summary>
        /// The object whose module was opened last time the modules were updated.
        /// </summary>
        private ModuleOnHover lastLookedAt;

        /// <summary>
        /// Returns the gameplay state if it is the current state, else null.
        /// </summary>
        public static GameplayState GetGameplayIfCurrent()
        {
            return Manager.Get<StateMachineManager>().currentState as GameplayState;
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            // The connector keeps its listeners when the state ends, so it is set up once.
            if (modules == null)
            {
                connector.Init(new MovementButtons(this), new GameplayMenuButtons(), new CameraButtons(this));

                modules = connector.GetComponentsInChildren<GameplayModule>();
                foreach (GameplayModule module in modules)
                {
                    module.Init(this);
                    module.gameObject.SetActive(false);
                }
            }

            connector.debugPanel.SetActive(showDebugButtons);
            connector.teleportPanel.SetActive(showDebugButtons);

            TryToUpdateFromPlayer();

            if (((GameplayStateStartParameter)parameter).showWait)
            {
                ShowIntro();
            }
        }

        /// <summary>
        /// The wait shown on entering the world (not on coming back from an animation or a
        /// minigame): the intro, its dialog over the world as it streams in, until it is skipped.
        /// </summary>
        private void ShowIntro()
        {
            StateMachineManager states = Manager.Get<StateMachineManager>();
            states.PushState<IntroState>();

            IntroStateConnector intro = states.GetStateInstance<IntroState>().GetConnector();
            intro.textObject.SetActive(true);
            intro.dialogText.text = Manager.Get<TranslationsManager>().GetText("intro.dialog", "Welcome to the island!");
            intro.introSkip.onClick.RemoveAllListeners();
            intro.introSkip.onClick.AddListener(states.PopState);
        }

        /// <summary>
        /// The world runs while the gameplay state is on top.
        /// </summary>
        public override float GetTimescaleValue()
        {
            return 1f;
        }

        public override void UpdateState()
        {
            base.UpdateState();
            connector.OnStateUpdate();
            EndFlightWhenTimeIsUp();
        }

        /// <summary>
        /// Flying lasts while the flight timer (set by the flying promo or debug fly) runs; then the
        /// player walks again.
        /// </summary>
        private void EndFlightWhenTimeIsUp()
        {
            PlayerController player = WorldSupervisor.instance.GetPlayerScript();
            if (player.currentMovementMode == MovementMode.Flying && Manager.Get<TimerManager>().GetTimeLeft("Timer_Flight_Promo") <= 0)
            {
                player.ChangeMovementType(MovementModeInformation.GetSimpleType(MovementMode.Walking));
                TryToUpdateFromPlayer();
            }
        }

        /// <summary>
        /// Shows the button that picks up the given structure of the player's.
        /// </summary>
        public void ShowStructurePickupButton(BasicStructure structure)
        {
            connector.ShowHighlight(structure);
        }

        /// <summary>
        /// Lets the buttons take input again, or blocks them (while the player gathers).
        /// </summary>
        public void EnableButtons(bool enabled)
        {
            connector.EnableEventEater(!enabled);
        }

        /// <summary>
        /// Reads the player's state and shows the buttons and modules that fit it.
        /// </summary>
        public void TryToUpdateFromPlayer()
        {
            PlayerController player = WorldSupervisor.instance.GetPlayerScript();
            RuntimePlayerState state = new RuntimePlayerState(player,
                player.playerRaycaster.currentVisibleObject,
                player.currentMovementMode,
                player.currentCameraType,
                player.currentPlayerMode,
                player.playerRaycaster.currentVisibleModule);

            connector.EnableOnlyTheseButtons(GetButtonsToShow(state));

            if (state.activeInteractable != null)
            {
                connector.CheckInteractions(state);
            }

            UpdateModules(state.playerMode, state.activeModule);
        }

        private HashSet<GameplayButtons> GetButtonsToShow(RuntimePlayerState state)
        {
            HashSet<GameplayButtons> result = new HashSet<GameplayButtons>();
            result.Add(GameplayButtons.AnalogPlaceChanger);

            switch (state.moveMode)
            {
                case MovementMode.Walking:
                    result.Add(GameplayButtons.Jump);
                    result.Add(GameplayButtons.Fly);
                    if (showDebugButtons)
                    {
                        result.Add(GameplayButtons.DebugFly);
                    }
                    break;
                case MovementMode.Flying:
                    // The fly button stays and shows the flight time left.
                    result.Add(GameplayButtons.Fly);
                    result.Add(GameplayButtons.Walk);
                    result.Add(GameplayButtons.FlyUp);
                    result.Add(GameplayButtons.FlyDown);
                    break;
                case MovementMode.Swimming:
                    result.Add(GameplayButtons.FlyUp);
                    result.Add(GameplayButtons.FlyDown);
                    break;
            }

            result.Add(GameplayButtons.IsometricCamera);
            if (state.cameraType == CameraType.FirstPerson)
            {
                result.Add(GameplayButtons.CameraThird);
            }
            else if (state.cameraType == CameraType.ThirdPerson)
            {
                result.Add(GameplayButtons.CameraFirst);
            }

            if (state.activeInteractable != null)
            {
                result.Add(GameplayButtons.Interact);
            }

            if (state.playerMode == null || state.playerMode.showMenuButtons)
            {
                result.Add(GameplayButtons.BagMenu);
                result.Add(GameplayButtons.PauseMenu);
                result.Add(GameplayButtons.Catalog);
                result.Add(GameplayButtons.Map);
                result.Add(GameplayButtons.Build);
                result.Add(GameplayButtons.Manage);
            }

            if (showDebugButtons)
            {
                result.Add(GameplayButtons.DebugRemoveAds);
                result.Add(GameplayButtons.TestWorld);
            }

            return result;
        }

        /// <summary>
        /// Switches on the modules the player mode asks for, starting them with its data, and the
        /// module of the object the player looks at, started with that object; switches off the others.
        /// </summary>
        private void UpdateModules(PlayerMode playerMode, ModuleOnHover lookedAt)
        {
            foreach (GameplayModule module in modules)
            {
                ModuleStartData data = null;
                bool wanted = playerMode != null && playerMode.modulesToActivate.TryGetValue(module.moduleType, out data);
                if (!wanted && lookedAt != null && lookedAt.moduleType == module.moduleType)
                {
                    wanted = true;
                    data = new GameobjectStartData(lookedAt.gameObject);
                    if (lookedAt != lastLookedAt && module.gameObject.activeSelf)
                    {
                        // Another object of the same kind: the module starts again with it.
                        module.OnDeactivate();
                        module.gameObject.SetActive(false);
                    }
                }

                if (wanted && !module.gameObject.activeSelf)
                {
                    module.gameObject.SetActive(true);
                    module.OnSetActive(data);
                }
                else if (wanted)
                {
                    module.RefreshModule(data);
                }
                else if (module.gameObject.activeSelf)
                {
                    module.OnDeactivate();
                    module.gameObject.SetActive(false);
                }
            }

            lastLookedAt = lookedAt;
        }
    }
}
