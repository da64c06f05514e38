/*
 * Binds the gameplay HUD. Init collects the GameplayButton and GameplayRepeatArea children into
 * three dictionaries keyed by GameplayButtons, wires click listeners for movement, camera, menu
 * and debug actions, and creates the InteractionsLogic; the lookups and per-frame updates depend
 * on those dictionaries, so Init must come first. OnStateUpdate refreshes the flight promo slider
 * and hides the pickup indicator once highlightTimeout has passed since the last ShowHighlight.
 * CheckInteractions and ShowHighlight place buttons over world positions through SetButtonPosition
 * and rebind their clicks to the current interactable or structure.
 */
namespace Menu
{
    using System;
    using System.Collections.Generic;
    using Common.Gameplay;
    using Common.GameUI;
    using Common.Managers;
    using Common.Managers.States.UI;
    using Common.Maths;
    using Common.Utils;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Class GameplayStateConnector.
    /// Implements the <see cref="Common.Managers.States.UI.UIConnector" />
    /// </summary>
    /// <seealso cref="Common.Managers.States.UI.UIConnector" />
    public class GameplayStateConnector : UIConnector
    {
        /// <summary>
        /// The analog input
        /// </summary>
        public UniversalAnalogInput analogInput;

        /// <summary>
        /// The analog controller
        /// </summary>
        public AnalogController analogController;

        /// <summary>
        /// The analog button
        /// </summary>
        public SimpleRepeatButton analogButton;

        /// <summary>
        /// The button objects
        /// </summary>
        public Dictionary<GameplayButtons, GameObject> buttonObjects;

        /// <summary>
        /// The buttons
        /// </summary>
        public Dictionary<GameplayButtons, Button> buttons;

        /// <summary>
        /// The buttons rect transforms
        /// </summary>
        public Dictionary<GameplayButtons, RectTransform> buttonsRectTransforms;
        /// <summary>
        /// If left unassigned in the inspector, UpdateFlySlider finds these lazily among the Fly
        /// button's children.
        /// </summary>
        public Slider flySlider;
        public Text flyText;

        /// <summary>
        /// The highlight offset
        /// </summary>
        public Vector2 highlightOffset = new Vector2(0.1f, 0.2f);
        public GameplayRepeatArea jumpButton;
        public SimpleRepeatButton rotateCameraButton;

        /// <summary>
        /// The highlight timeout
        /// </summary>
        private float highlightTimeout = 0.3f;

        /// <summary>
        /// The interactions logic
        /// Performs the interaction when the interact button is pressed
        /// </summary>
        private InteractionsLogic interactionsLogic;

        /// <summary>
        /// The move buttons actions
        /// Includes events that are connected to buttons
        /// Buttons are:
        /// Walk, Debug Fly, Fly
        /// </summary>
        private MovementButtons _moveButtonsActions;

        /// <summary>
        /// The time since last highlight
        /// </summary>
        private float timeSinceLastHighlight;

        /// <summary>
        /// EnableEventEater activates or deactivates this object as a whole.
        /// </summary>
        public GameObject blende;

        public GameObject teleportPanel;

        public GameObject fpsPanel;
        public GameObject debugPanel;
        
        public PlayerBar playerBar;

        public GameObject pickupIndicator;
        /// <summary>
        /// Cached from pickupIndicator on the first ShowHighlight call.
        /// </summary>
        private Button pickupButton;

        /// <summary>
        /// Initializes the specified move buttons actions.
        /// </summary>
        /// <param name="moveButtonsActions">The move buttons actions.</param>
        /// <param name="menuButtons">The menu buttons.</param>
        /// <param name="cameraButtonsActions">The camera buttons actions.</param>
        public void Init(MovementButtons moveButtonsActions, GameplayMenuButtons menuButtons, CameraButtons cameraButtonsActions)
        {
            _moveButtonsActions = moveButtonsActions;
            // Built from the inspector-assigned controller and button, replacing whatever
            // analogInput held before.
            analogInput = new UniversalAnalogInput(analogController, analogButton);

            // The dictionaries have to exist before the Add*Actions calls below, because
            // AddClickListener looks buttons up in them.
            ConstructButtonDictionary();
            AddMoveButtonActions(moveButtonsActions);
            AddCameraButtonActions(cameraButtonsActions);
            AddMenuButtonActions(menuButtons);
            AddDebugButtonsActions();

            // CheckInteractions calls into interactionsLogic when Interact is clicked, so Init has
            // to run before the first check.
            interactionsLogic = new InteractionsLogic();
            interactionsLogic.Init();
        }

        public void EnableEventEater(bool enable)
        {
            blende.SetActive(enable);
        }
        
        /// <summary>
        /// Adds alongside any listeners already on the GameplayButton's onClick, whereas
        /// ClearAndAddListenerForButton replaces them; a type missing from the hierarchy gets no
        /// listener and raises no error.
        /// </summary>
        private void AddClickListener(GameplayButtons buttonType, System.Action action)
        {
            if (buttonObjects.ContainsKey(buttonType))
            {
                buttonObjects[buttonType].GetComponent<GameplayButton>()
                    .onClick.AddListener(() => { action.Invoke(); });
            }
        }

        private void AddMoveButtonActions(MovementButtons moveButtonsActions)
        {
            AddClickListener(GameplayButtons.Walk, moveButtonsActions.OnWalk);
            AddClickListener(GameplayButtons.DebugFly, moveButtonsActions.OnDebugFly);
            AddClickListener(GameplayButtons.Fly, moveButtonsActions.OnFly);
            // The touch point and both rect transforms are read when the click fires, not when the
            // listener is added.
            AddClickListener(GameplayButtons.AnalogPlaceChanger, () =>
            {
                moveButtonsActions.OnAnalogTouch(buttonsRectTransforms[GameplayButtons.AnalogPlaceChanger],
                    analogController.gameObject.GetComponent<RectTransform>(), GetTouchPoint());
            });
        }

        /// <summary>
        /// The first touch wins; in the Editor with no touches the mouse position is used, and
        /// otherwise the result is (0, 0).
        /// </summary>
        private Vector2 GetTouchPoint()
        {
            if (Input.touches.Length > 0)
            {
                return Input.touches[0].position;
            }
            if (Application.isEditor)
            {
                return Input.mousePosition;
            }
            return Vector2.zero;
        }

        private void AddDebugButtonsActions()
        {
            DebugButtons dBActions = new DebugButtons();
            AddClickListener(GameplayButtons.DebugRemoveAds, dBActions.OnRemoveAdsDebug);
        }

        private void AddCameraButtonActions(CameraButtons cameraButtonsActions)
        {
            AddClickListener(GameplayButtons.CameraFirst, cameraButtonsActions.OnChangeCameraFirst);
            AddClickListener(GameplayButtons.CameraThird, cameraButtonsActions.OnChangeCameraThird);
            AddClickListener(GameplayButtons.IsometricCamera, cameraButtonsActions.OnChangeIsometric);
        }

        private void AddMenuButtonActions(GameplayMenuButtons menuButtons)
        {
            AddClickListener(GameplayButtons.BagMenu, menuButtons.OpenBagState);
            AddClickListener(GameplayButtons.PauseMenu, menuButtons.OpenPauseState);
            AddClickListener(GameplayButtons.Catalog, menuButtons.OpenCatalogState);
            AddClickListener(GameplayButtons.Map, menuButtons.OpenMapState);
            AddClickListener(GameplayButtons.Build, menuButtons.OpenBuildState);
            AddClickListener(GameplayButtons.Manage, menuButtons.OpenManageState);
            AddClickListener(GameplayButtons.TestWorld, menuButtons.GoToTestWorld);
        }

        private void ConstructButtonDictionary()
        {
            // Each call creates fresh dictionaries, so entries from an earlier call are dropped.
            buttonObjects = new Dictionary<GameplayButtons, GameObject>();
            buttons = new Dictionary<GameplayButtons, Button>();
            buttonsRectTransforms = new Dictionary<GameplayButtons, RectTransform>();
            // GetComponentsInChildren without includeInactive finds only active children, so
            // buttons that are inactive at Init time are never registered.
            Array.ForEach(GetComponentsInChildren<GameplayButton>(), button =>
            {
                buttonObjects[button.buttonType] = button.gameObject;
                buttons[button.buttonType] = button.GetComponent<Button>();
                buttonsRectTransforms[button.buttonType] = button.gameObject.GetComponent<RectTransform>();
            });

            // This pass runs after the GameplayButton pass, so a repeat area that shares a
            // buttonType with a GameplayButton overwrites its entries.
            Array.ForEach(GetComponentsInChildren<GameplayRepeatArea>(), button =>
            {
                buttonObjects[button.buttonType] = button.gameObject;
                buttons[button.buttonType] = button.GetComponent<Button>();
                buttonsRectTransforms[button.buttonType] = button.gameObject.GetComponent<RectTransform>();
            });
        }

        /// <summary>
        /// Returns null for a type that ConstructButtonDictionary did not register.
        /// </summary>
        public RectTransform GetRectTransformButton(GameplayButtons buttonType)
        {
            if (buttonsRectTransforms.ContainsKey(buttonType))
            {
                return buttonsRectTransforms[buttonType];
            }
            return null;
        }

        /// <summary>
        /// Every registered button whose type is not in toEnable is deactivated, so an empty set
        /// hides all of them; types in the set that were never registered are ignored.
        /// </summary>
        public void EnableOnlyTheseButtons(HashSet<GameplayButtons> toEnable)
        {
            foreach (var buttonPair in buttonObjects)
            {
                buttonPair.Value.SetActive(toEnable.Contains(buttonPair.Key));
            }
        }

        public void OnStateUpdate()
        {
            UpdateFlySlider();
            UpdateHighlightBar();
        }

        public void UpdateFlySlider()
        {
            if (buttonObjects.ContainsKey(GameplayButtons.Fly))
            {
                if (flySlider == null)
                {
                    flySlider = buttonObjects[GameplayButtons.Fly].GetComponentInChildren<Slider>();
                }

                if (flyText == null)
                {
                    flyText = buttonObjects[GameplayButtons.Fly].GetComponentInChildren<Text>();
                }

                // Seconds left on the flight promo timer; the slider's maximum is reset to the
                // promo flying time on every update.
                float currentTime = Manager.Get<TimerManager>().GetTimeLeft("Timer_Flight_Promo");
                flySlider.maxValue = Manager.Get<ModelManager>().promoSettings.GetFlyingTime();
                flySlider.value = currentTime;

                var timeSpan = ((int) currentTime).SecondsToTimeSpan();
                // The int cast drops the fraction and seconds print with two digits, so a span of
                // 2 minutes 5 seconds reads 2:05; below Mathf.Epsilon the label reads FLY instead.
                flyText.text = currentTime < Mathf.Epsilon ? "FLY" : $"{timeSpan.Minutes}:{timeSpan.Seconds:00}";
            }
        }

        public void CheckInteractions(RuntimePlayerState state)
        {
            // On each call the Interact button is re-anchored over the interactable's interaction
            // point.
            Vector3 endpos = state.activeInteractable.GetInterationsPosition();
            SetButtonPosition(endpos, buttonsRectTransforms[GameplayButtons.Interact]);

            // Captured once here: the click listener uses this value, so a change in CanInteract
            // only takes effect at the next CheckInteractions call.
            bool isActive = state.activeInteractable.CanInteract();
            
            var icons = buttonObjects[GameplayButtons.Interact].GetComponentInChildren<TwoIcons>();
            icons.SetFirst(state.activeInteractable.GetInteractIcon());
            // The icon set is switched by key to "enabled" or "disabled" to match isActive.
            buttonObjects[GameplayButtons.Interact].GetComponentInChildren<TwoIcons>().Swap(isActive ? "enabled" : "disabled");

            // The listener is replaced rather than added, so a click acts on the state passed in
            // the latest call and does nothing if isActive was false.
            ClearAndAddListenerForButton(buttonObjects[GameplayButtons.Interact], () =>
            {
                if (isActive)
                {
                    interactionsLogic.Perform(state, buttonObjects[GameplayButtons.Interact]);
                }
            });
        }

        private void ClearAndAddListenerForButton(GameObject obj, System.Action action)
        {
            // RemoveAllListeners drops only listeners added from code; listeners set in the
            // inspector stay.
            obj.GetComponent<Button>().onClick.RemoveAllListeners();
            obj.GetComponent<Button>().onClick.AddListener(() =>
            {
                action.Invoke();
            });
        }

        public void ShowHighlight(BasicStructure structure)
        {
            pickupButton = pickupButton == null ? pickupIndicator.GetComponent<Button>() : pickupButton;
            
            pickupIndicator.SetActive(true);
            // Resetting the timer keeps the indicator up; UpdateHighlightBar hides it once
            // highlightTimeout (0.3 s) passes without another call, so this has to keep being
            // called while the highlight should stay.
            timeSinceLastHighlight = 0.0f;
            // With Interact showing, the indicator takes Interact's anchor and sits 125 units to
            // its right; otherwise it is placed over the structure the same way the Interact
            // button is.
            if (buttonObjects[GameplayButtons.Interact].IsActive())
            {
                var pickupTransform = pickupIndicator.GetComponent<RectTransform>();
                pickupTransform.anchoredPosition = buttonsRectTransforms[GameplayButtons.Interact].anchoredPosition + new Vector2(125f, 0);
                pickupTransform.anchorMin = pickupTransform.anchorMax = buttonsRectTransforms[GameplayButtons.Interact].anchorMin;
            }
            else
            {
                SetButtonPosition(structure.transform.position, pickupIndicator.GetComponent<RectTransform>());
            }
            // Old pickup listeners are removed, so a click picks up only the structure from the
            // latest call.
            pickupButton.onClick.RemoveAllListeners();
            pickupButton.onClick.AddListener(structure.Pickup);
        }

        private void SetButtonPosition(Vector3 pos, RectTransform rectTrans)
        {
            // Viewport coordinates run from 0 to 1 across the screen, starting at the bottom-left
            // corner.
            Vector2 resultPos = CameraCache.mainCamera.WorldToViewportPoint(pos);

            // The clamp keeps the button near the centre: a point at viewport (0.9, 0.1) ends up
            // at (0.65, 0.25).
            resultPos = new Vector2(Mathf.Clamp(resultPos.x, 0.35f, 0.65f), Mathf.Clamp(resultPos.y, 0.25f, 0.7f));

            // Setting both anchors to the point and the offset to zero puts the pivot at that
            // fraction of the parent rect.
            rectTrans.anchorMin = rectTrans.anchorMax = resultPos;
            rectTrans.anchoredPosition = Vector2.zero;
        }

        public GameObject GetButton(GameplayButtons buttonType)
        {
            if (buttonObjects.ContainsKey(buttonType))
            {
                return buttonObjects[buttonType];
            }
            return null;
        }

        private void UpdateHighlightBar()
        {
            // This uses scaled Time.deltaTime: while Time.timeScale is 0 the timer stops and the
            // indicator stays visible.
            timeSinceLastHighlight += Time.deltaTime;
            if (timeSinceLastHighlight >= highlightTimeout)
            {
                pickupIndicator.SetActive(false);
            }
        }
    }
}
