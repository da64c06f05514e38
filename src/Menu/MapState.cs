/*
 * Opens a map of the current world sector. StartState draws the sector's polygon outlines and a
 * hidden textured quad at mapRealPosition. It adds an orthographic camera that renders only the
 * map layer into a render texture, then player and base markers, optional teleport icons and
 * notifications, and hands texture and camera to MapStateConnector. The connector turns a short
 * tap into a viewport click, which MapState raycasts against the quad to select a district and
 * teleport target; longer presses drag the camera. Zoom either steps through zoomLevels or changes
 * continuously while a repeat button is held. Teleporting uses a teleportation scroll, or a
 * rewarded video when none is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Managers.States;
using Common.Managers.States.UI;
using Common.Managers;
using UnityStandardAssets.ImageEffects;
using WorldGenerator;
using Equipment;
using Common.GameUI;
using Equipment.Loot;
using GameItems;

namespace Menu
{
    public class MapState : LowPolyState<MapStateConnector>
    {
        /// <summary>
        /// Multiplied by the starting orthographic size in CreateCamera to give minZoomSize and
        /// maxZoomSize, the bounds of continuous zoom.
        /// </summary>
        public float minZoom;
        private float minZoomSize;
        public float maxZoom;
        private float maxZoomSize;
        public float zoomSpeed = 0.05f;
        public float zoomSpeedUp = 0.01f;
        /// <summary>
        /// Grows by zoomSpeedUp on every held frame after the first and is set back to zoomSpeed by
        /// ZoomReleased. It starts at 0 and keeps its value between openings of the map.
        /// </summary>
        private float currentZoomSpeed = 0f;
        private bool wasZoomPressed;
        private float zoomPressTime;
        public Material lineMaterial;
        public Material selectedLineMaterial;
        public Material mapMaterial;
        /// <summary>
        /// Set in StartState. The sector outlines are drawn at this offset and the camera is placed
        /// relative to it.
        /// </summary>
        private Vector3 mapRealPosition;
        public Vector3 mapCameraPos = new Vector3(700, 20, 460);
        /// <summary>
        /// Starts as the camera's orthographic size and follows it during continuous zoom.
        /// </summary>
        private float currentZoom = 1;

        public RenderTexture renderTexture;

        public bool zoomWithSteps = true;
        /// <summary>
        /// Factors on half the plane width that give the camera's orthographic size. Index 1
        /// (factor 1) shows the whole plane. Higher indexes zoom in, e.g. index 3 on a 512-wide
        /// plane gives 256 * 0.5 = 128.
        /// </summary>
        public float[] zoomLevels = new float[] { 1.2f, 1, 0.75f, 0.5f, 0.25f, 0.1f };
        private int currentZoomLevel = 1;

        public Camera mapCamera;
        private PolygonSectorDrawer polygonSectorDrawer;
        private GameObject mapPlane;
        private GameObject mapParent;
        public GameObject basePrefab;
        public GameObject mapPointer;
        public GameObject teleportButton;
        public GameObject mapTeleport;
        private GameObject realBase;
        private GameObject realPointer;
        private GameObject teleportInstance;
        /// <summary>
        /// -1 means no teleport target is chosen, and OnTeleportButtonClick then does nothing.
        /// </summary>
        private int teleportPolyId = -1;
        public bool showTeleportIcons;
        private MapStartState startParam;
        /// <summary>
        /// Stays null when showTeleportIcons is off; TeleportScale and ColorTeleportIcon check for
        /// that.
        /// </summary>
        private Dictionary<int, SpriteRenderer> teleportIcons;
        /// <summary>
        /// Markers and notifications that are rescaled each time the zoom level changes.
        /// </summary>
        public List<GameObject> thingsToScale;

        public override void StartState(StartParameter parameter)
        {
            // Reset before base.StartState so each opening starts at the default zoom step with no
            // teleport target.
            mapRealPosition = new Vector3(30000, 0, 0);
            currentZoomLevel = 1;
            teleportPolyId = -1;
            base.StartState(parameter);
            // Any parameter other than a MapStartState leaves the map unbuilt.
            startParam = parameter as MapStartState;
            if (startParam == null)
            {
                return;
            }
            // Halves the grid position and negates x, with integer division truncating toward
            // zero: (41, 30) becomes (-20, 15).
            Vector2i positionInWorld = WorldSupervisor.GetPlayerGridPosition();
            positionInWorld.x = positionInWorld.x / -2;
            positionInWorld.y = positionInWorld.y / 2;
            // Has to exist before the pointer, base and notifications are added to it below.
            thingsToScale = new List<GameObject>();
            InitConnectorButtons();
            // The order matters. CreateCamera sizes itself from mapPlane, the markers and icons
            // are parented to mapParent, and ScaleThings needs every marker already in the list.
            CreateMap(startParam.map);
            // Half the plane width as orthographic size makes the plane exactly fill the view
            // vertically.
            CreateCamera(mapPlane.transform.localScale.x / 2);
            CreatePointer(WorldSupervisor.instance.GetPlayerPositionNormalized());
            CreateBase(WorldSupervisor.instance.GetStartPositionNormalized());
            CreateTeleportIcons();
            CreateTeleportButton();
            ScaleThings();
            CheckNotifications();
            connector.Init(renderTexture, startParam.waterColor, positionInWorld, mapCamera, mapPlane);
        }

        private void CreateTeleportButton()
        {
            teleportInstance = GameObject.Instantiate(teleportButton);
            teleportInstance.SetActive(false);
        }

        private void CreateMap(Texture2D map)
        {
            GameObject sectorDrawerGO = new GameObject("MinimapMesh");
            polygonSectorDrawer = sectorDrawerGO.AddComponent<PolygonSectorDrawer>();
            polygonSectorDrawer.material = this.lineMaterial;
            polygonSectorDrawer.selectedMaterial = this.selectedLineMaterial;
            // Every later map object is parented to the returned object, so destroying it in
            // FinishState removes them all.
            mapParent = polygonSectorDrawer.DrawSectorPolygons(WorldSupervisor.instance.sectorKeeper.GetCurrentSector().sector, mapRealPosition, true);
            // Only the map camera's culling mask includes this layer, so the main camera never
            // draws the map.
            mapParent.SetLayerRecursively(LayerConst.GetMapLayer());

            mapPlane = GameObject.CreatePrimitive(PrimitiveType.Quad);
            mapPlane.GetComponent<Renderer>().material = mapMaterial;
            mapPlane.GetComponent<Renderer>().material.mainTexture = map;
            mapPlane.name = "PlaneMap";
            // One world unit per texture pixel, which lets OnRayCastHit turn hit points into
            // texture coordinates.
            mapPlane.transform.localScale = Vector3.one * WorldSupervisor.instance.worldConfig.sizeOfTexture;
            mapPlane.transform.eulerAngles = new Vector3(90, 0, 0);
            mapPlane.transform.SetParent(mapParent.transform);
            // Shifted by half its size so its corner sits at the parent's origin. It is one unit
            // below the outlines.
            mapPlane.transform.localPosition = new Vector3(mapPlane.transform.localScale.x / 2, -1, mapPlane.transform.localScale.x / 2);
            mapPlane.layer = LayerConst.GetMapLayer();
            // Not drawn, but it keeps the collider CreatePrimitive gives it, which is what
            // OnMapClick's raycast hits.
            mapPlane.GetComponent<Renderer>().enabled = false;

            // Selects whichever polygon the data yields first, so a district is shown as soon as
            // the map opens.
            var enumerator = polygonSectorDrawer.polygonsData.GetEnumerator();
            enumerator.MoveNext();
            OnPolygonSelected(enumerator.Current.Key);
        }

        public override void FinishState()
        {
            base.FinishState();
            // The plane, markers, icons and notifications are children of mapParent and are
            // destroyed with it.
            DestroyUtil.DestroyIfNotNull(mapParent.gameObject);
            DestroyUtil.DestroyIfNotNull(polygonSectorDrawer.gameObject);
            DestroyUtil.DestroyIfNotNull(mapCamera.gameObject);
            Destroy(renderTexture);
            // The connector stays for the next opening: the listeners it was given go with the map.
            foreach (Button button in new[] { connector.backToBaseButton, connector.zoomLevelUp, connector.zoomLevelDown,
                connector.teleportInfo.teleportButton, connector.currentMapDistrict.giftProgressButton })
            {
                button.onClick.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Places a copy of original on the map and adds it to thingsToScale. A null original gives
        /// null and nothing is added.
        /// </summary>
        private GameObject CreateObjectOnMap(Vector3 position, GameObject original)
        {
            if (original == null)
            {
                return null;
            }
            GameObject newObj = GameObject.Instantiate(original);
            newObj.transform.SetParent(mapParent.transform);
            newObj.layer = LayerConst.GetMapLayer();
            int sizeOfTexture = WorldSupervisor.instance.worldConfig.sizeOfTexture;
            float difference = mapPointer.transform.localScale.x / WorldSupervisor.GetDataSizeDifference();
            // Mirrors x around the plane's centre, shifts z by half the plane, and offsets both by
            // difference. With sizeOfTexture 512, position (100, 0, -50) and difference 2 the
            // result is (158, 0.6, 208). The height 0.6 keeps markers above the icons at 0.5.
            newObj.transform.localPosition = new Vector3(sizeOfTexture * 0.5f - position.x + difference, 0.6f, position.z + sizeOfTexture * 0.5f + difference);

            thingsToScale.Add(newObj);
            return newObj;
        }

        private void TryToClaimGatherReward(PlayerGoals.GoalGather currentGoal)
        {
            if (currentGoal == null || !currentGoal.IsReadyForClaim())
            {
                return;
            }

            string text = String.Format(Manager.Get<TranslationsManager>().GetText("gift.claim", "Claim {0}"), currentGoal.GoldReward());
            // Runs from the gift popup. It pops that popup before claiming, then refreshes the
            // district panel and runs CheckNotifications again.
            Action onClaim = () =>
            {
                // Logged with the soft-currency balance read before Claim is called.
                Manager.Get<StatsManager>().MapRewardClaimed(Manager.Get<SoftCurrencyManager>().softCurrency, currentGoal.GoldReward());
                Manager.Get<StateMachineManager>().PopState();
                currentGoal.Claim();
                connector.currentMapDistrict.SetProgress();
                connector.currentMapDistrict.DestroyNotification();
                CheckNotifications();
            };
            Manager.Get<StateMachineManager>().PushState<GiftState>(new GiftStartParam(onClaim, text));
        }

        private void CreatePointer(Vector3 playerPosition)
        {
            realPointer = CreateObjectOnMap(playerPosition, mapPointer);
        }

        private void CreateBase(Vector3 basePosition)
        {
            realBase = CreateObjectOnMap(basePosition, basePrefab);
        }

        private void CreateTeleportIcons()
        {
            if (!showTeleportIcons)
            {
                return;
            }

            // One icon per polygon, placed at the polygon's centroid.
            teleportIcons = new Dictionary<int, SpriteRenderer>();
            foreach (var poly in polygonSectorDrawer.polygonsData)
            {
                GameObject teleportIcon = GameObject.Instantiate(mapTeleport);
                teleportIcon.transform.SetParent(mapParent.transform);
                teleportIcon.layer = LayerConst.GetMapLayer();
                teleportIcon.transform.localPosition = new Vector3(poly.Value.centroid.x, 0.5f, poly.Value.centroid.y);
                teleportIcons[poly.Key] = teleportIcon.GetComponent<SpriteRenderer>();
                teleportIcon.transform.localScale = mapTeleport.transform.localScale * GetCurrentZoom();
            }
            // Overrides the scale just set with the floored scale TeleportScale applies.
            TeleportScale();
        }

        private void TeleportScale()
        {
            if (teleportIcons == null)
            {
                return;
            }
            foreach (var teleportIcon in teleportIcons)
            {
                // Never less than half the prefab scale: at zoom factor 0.25 the icons use 0.5.
                teleportIcon.Value.transform.localScale = mapTeleport.transform.localScale * Mathf.Max(0.5f, GetCurrentZoom());
            }
        }

        public void CheckNotifications()
        {
            var uiManager = Manager.Get<UINotificationManager>();
            foreach (var poly in polygonSectorDrawer.polygonsData)
            {
                // The key carries the polygon id. A non-null result means a notification was
                // placed; it is moved onto the map layer and added to the rescale list.
                GameObject go = uiManager.TryToAddNotification(string.Format("map.claim.{0}", poly.Key), mapParent, Vector3.one * 45, new Vector3(poly.Value.centroid.x, 0.5f, poly.Value.centroid.y), false);
                if (go != null)
                {
                    go.layer = LayerConst.GetMapLayer();
                    thingsToScale.Add(go);
                }
            }
        }

        private void ScaleThings()
        {
            thingsToScale.ForEach(go =>
            {
                // Objects destroyed elsewhere compare equal to null under Unity's overloaded
                // equality and are skipped.
                if (go != null)
                {
                    go.transform.localScale = mapPointer.transform.localScale * Mathf.Max(0.5f, GetCurrentZoom());
                }
            });
        }

        private void CreateCamera(float size)
        {
            GameObject cameraObject = new GameObject("MapCamera");
            mapCamera = cameraObject.AddComponent<Camera>();
            mapCamera.orthographic = true;
            float width = (float)Screen.width / (float)Screen.height;
            mapCamera.transform.position = mapRealPosition + mapCameraPos;
            mapCamera.orthographicSize = size;
            // Pitched 90 degrees to look straight down at the map.
            mapCamera.transform.eulerAngles = new Vector3(90, 0, 0);
            // E.g. with size 256 and minZoom 0.2, continuous zoom cannot go below orthographic
            // size 51.2.
            minZoomSize = size * minZoom;
            maxZoomSize = size * maxZoom;
            mapCamera.cullingMask = 1 << LayerConst.GetMapLayer();
            // Screen-sized with a 16-bit depth buffer. The connector shows this texture as the map
            // image.
            renderTexture = new RenderTexture(Screen.width, Screen.height, 16);
            mapCamera.targetTexture = renderTexture;
            mapCamera.clearFlags = CameraClearFlags.SolidColor;
            // Areas with no map geometry show the water colour.
            mapCamera.backgroundColor = startParam.waterColor;
            currentZoom = size;
        }

        private void OnMapClick(Vector2 clickPosition)
        {
            // clickPosition is in viewport units (0 to 1), as produced by the connector.
            Ray ray = mapCamera.ViewportPointToRay(new Vector3(clickPosition.x, clickPosition.y));
            RaycastHit rayHit;
            if (Physics.Raycast(ray, out rayHit, 3000))
            {
                OnRayCastHit(rayHit);
            }
            Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red, 5);
        }

        private void OnRayCastHit(RaycastHit rayHit)
        {
            Vector3 inMapPosition = rayHit.point;
            // Quad local coordinates run from -0.5 to 0.5. Adding 0.5 and multiplying by the plane
            // size gives texture pixels, and local y runs along world z because the quad is
            // rotated. A hit at the quad's centre on a 512 plane gives (256, 256).
            inMapPosition = (mapPlane.transform.InverseTransformPoint(inMapPosition) + new Vector3(0.5f, 0.5f)) * mapPlane.transform.localScale.x;

            int polyId = polygonSectorDrawer.FindPolygonOnCentroidPosition(new Vector2(inMapPosition.x, inMapPosition.y));
            // The same id becomes both the teleport target and the highlighted district.
            OnTeleportIconSelected(polyId);
            OnPolygonSelected(polyId);
        }

        private void OnTeleportIconSelected(int polygonId)
        {
            ColorTeleportIcon(polygonId);
            this.teleportPolyId = polygonId;
        }

        private Vector3 GetMapPositionFromPolygon(int polygonId)
        {
            // Turns a centroid in texture pixels into a world position. x is mirrored around the
            // centre as in CreateObjectOnMap, and the height comes from the sector keeper. With
            // 512, centroid (200, 300), size difference 4 and pointer scale 1 the result is x =
            // 225, z = 175.
            Vector2i positionInWorld = polygonSectorDrawer.polygonsData[polygonId].centroid;
            int sizeOfTexture = WorldSupervisor.instance.worldConfig.sizeOfTexture;
            return new Vector3(
                                    -(positionInWorld.x - sizeOfTexture / 2) * WorldSupervisor.GetDataSizeDifference() + mapPointer.transform.localScale.x,
                                    WorldSupervisor.instance.sectorKeeper.GetHeightReal(positionInWorld),
                                    (positionInWorld.y - sizeOfTexture / 2) * WorldSupervisor.GetDataSizeDifference() - mapPointer.transform.localScale.x
                                );
        }

        private void OnPolygonSelected(int polygonId)
        {
            polygonSectorDrawer.SelectPoly(polygonId);
            connector.OnPolygonSelect(polygonId);
        }

        private void ColorTeleportIcon(int polygonId)
        {
            if (teleportIcons == null)
            {
                return;
            }
            // All icons are reset first so at most one stays highlighted.
            foreach (var t in teleportIcons)
            {
                t.Value.color = lineMaterial.color;
            }

            // An id with no icon leaves every icon unhighlighted and the teleport button where it
            // last was.
            if (teleportIcons.ContainsKey(polygonId))
            {
                teleportIcons[polygonId].color = selectedLineMaterial.color;
                // The single teleport button moves under the selected icon, so it scales and moves
                // with it.
                teleportInstance.transform.SetParent(teleportIcons[polygonId].transform);
                teleportInstance.transform.localPosition = new Vector3(0, 2.5f, -0.1f);
                teleportInstance.transform.localRotation = Quaternion.identity;
                teleportInstance.transform.localScale = Vector3.one;
                teleportInstance.SetActive(true);
            }
        }

        private void InitConnectorButtons()
        {
            // Releasing either repeat button resets the continuous zoom speed.
            connector.zoomInButton.onFingerUp = new SimpleRepeatButton.OnFingerDown(ZoomReleased);
            connector.zoomOutButton.onFingerUp = new SimpleRepeatButton.OnFingerDown(ZoomReleased);

            connector.backToBaseButton.onClick.AddListener(() =>
            {
                BackToBase();
            });

            connector.onMapClick = OnMapClick;
            connector.onZoomUp = () =>
            {
                ChangeZoomLevel(1);
            };
            connector.onZoomDown = () =>
            {
                ChangeZoomLevel(-1);
            };

            connector.ZoomButtonsInit(zoomWithSteps);
            // -1 shows the panel with no target chosen.
            connector.teleportInfo.Refresh(-1);
            connector.teleportInfo.InitTeleportButton(OnTeleportButtonClick);
            connector.currentMapDistrict.InitClaimButton(TryToClaimGatherReward);
        }

        public override void UpdateState()
        {
            base.UpdateState();
            // Continuous zoom only. It uses unscaled time, so it runs at the same rate whatever
            // Time.timeScale is.
            if (zoomWithSteps == false)
            {
                if (connector.zoomInButton.pressed)
                {
                    // Zooming in shrinks the orthographic size. UpdateZoomCamera clamps the value
                    // and writes it back to currentZoom.
                    UpdateZoomCamera(currentZoom -= Time.unscaledDeltaTime * currentZoomSpeed);
                    OnZoomPressed();
                }

                if (connector.zoomOutButton.pressed)
                {
                    UpdateZoomCamera(currentZoom += Time.unscaledDeltaTime * currentZoomSpeed);
                    OnZoomPressed();
                }
            }
        }

        private float GetCurrentZoom()
        {
            return zoomLevels[currentZoomLevel];
        }

        private void ChangeZoomLevel(int diff)
        {
            // Clamped at both ends, so pressing up at the last step keeps index 5. A positive diff
            // means a smaller factor, which zooms in.
            currentZoomLevel = Mathf.Clamp(currentZoomLevel + diff, 0, zoomLevels.Length - 1);
            mapCamera.orthographicSize = mapPlane.transform.localScale.x / 2 * GetCurrentZoom();
            // Passes the factor to the connector so dragging scales with it.
            connector.OnZoomChange(GetCurrentZoom());
            ScaleThings();
            TeleportScale();
        }

        private void ZoomReleased(int fingerId)
        {
            wasZoomPressed = false;
            currentZoomSpeed = this.zoomSpeed;
        }

        private void OnZoomPressed()
        {
            if (wasZoomPressed)
            {
                currentZoomSpeed += this.zoomSpeedUp;
            }
            // The first held frame only marks the hold; each later one speeds the zoom up.
            wasZoomPressed = true;
        }

        private void OnTeleportButtonClick(int numberOfTeleports)
        {
            if (teleportPolyId < 0)
            {
                return;
            }
            // numberOfTeleports comes from the teleport panel. With none left, the video only
            // grants scrolls and no teleport happens.
            if (numberOfTeleports > 0)
            {
                TeleportInfo info = new TeleportInfo(GetMapPositionFromPolygon(teleportPolyId), 0);

                TeleportPlayer(info);
                // The scroll is spent after the player has been moved.
                Manager.Get<ItemManager>().playerItems.DecreaseItem("scroll.teleportation", 1);

                Manager.Get<StatsManager>().TeleportUsed(teleportPolyId, BiomChecker.WorldPositionToBiom(info.position).ToString(), false, Manager.Get<SoftCurrencyManager>().softCurrency);
            }
            else
            {
                WatchVideoForTeleport();
            }
        }

        private void WatchVideoForTeleport(Action onSuccess = null)
        {
            // In the editor the reward is granted at once, without an ad.
            if (Application.isEditor)
            {
                OnTeleportWatchedAdd();
                if (onSuccess != null)
                {
                    onSuccess();
                }
            }
            else
            {
                AdsHandler.TryToShowRewardedVideo
                    (
                        (bool watched) =>
                        {
                            // The reward and onSuccess run only when the video was watched to the
                            // end.
                            if (watched)
                            {
                                OnTeleportWatchedAdd();
                                if (onSuccess != null)
                                {
                                    onSuccess();
                                }
                            }
                        }
                    );
            }
        }

        private void OnTeleportWatchedAdd()
        {
            // Grants TeleportInfoPresenter.buyCount scrolls and refreshes the panel for the
            // current target.
            Manager.Get<ItemManager>().playerItems.AddItem("scroll.teleportation", TeleportInfoPresenter.buyCount);
            connector.teleportInfo.Refresh(teleportPolyId);
        }

        private void BackToBase()
        {
            TeleportInfo teleportInfo = WorldSupervisor.instance.GetTeleportationToBase();
            // With scrolls left, one is spent. Otherwise a watched video grants scrolls and then
            // teleports home without spending one.
            if (TeleportInfoPresenter.teleportNum > 0)
            {
                TeleportPlayer(teleportInfo);
                Manager.Get<StatsManager>().TeleportUsed(teleportPolyId, BiomChecker.WorldPositionToBiom(teleportInfo.position).ToString(), true, Manager.Get<SoftCurrencyManager>().softCurrency);
                Manager.Get<ItemManager>().playerItems.DecreaseItem("scroll.teleportation", 1);
            }
            else
            {
                Action action = () =>
                {
                    TeleportPlayer(teleportInfo);
                    Manager.Get<StatsManager>().TeleportUsed(teleportPolyId, BiomChecker.WorldPositionToBiom(teleportInfo.position).ToString(), true, Manager.Get<SoftCurrencyManager>().softCurrency);
                };
                WatchVideoForTeleport(action);
            }
        }

        private void TeleportPlayer(TeleportInfo teleport)
        {
            // The player is moved before the teleportation state starts. Its callback pops states
            // back down to GameplayState.
            teleport.ApplyOnGameObject(WorldSupervisor.instance.GetPlayerObject());
            Manager.Get<StateMachineManager>().SetState<TeleporationState>(new TeleporationState.TeleportationStartParameter(() =>
            {
                Manager.Get<StateMachineManager>().PopStatesUntil<GameplayState>();
            }, 2.5f));
        }

        private void UpdateZoom(float value)
        {
            currentZoom = Mathf.Clamp(value, minZoom, maxZoom);
            connector.UpdateZoom(currentZoom);
        }

        private void UpdateZoomCamera(float value)
        {
            // Clamped to the bounds set in CreateCamera and stored both as the camera size and as
            // currentZoom. E.g. 40 with minZoomSize 51.2 becomes 51.2.
            mapCamera.orthographicSize = currentZoom = Mathf.Clamp(value, minZoomSize, maxZoomSize);
        }

    }

    /// <summary>
    /// UI side of the map. It shows the map render texture, wires the close and zoom buttons, and
    /// turns presses on the map area into camera drags or taps. Taps are reported through the
    /// callbacks MapState sets.
    /// </summary>
    public class MapStateConnector : UIConnector
    {
        public UnityEngine.UI.Image fakeWater;
        public UnityEngine.UI.RawImage realMap;

        public CoinHeader coinHeader;
        public MapDistrictInfo currentMapDistrict;
        public TeleportInfoPresenter teleportInfo;

        public SimpleRepeatButton mapArea;
        public Button backToBaseButton;
        public Button closeButton;

        public SimpleRepeatButton zoomInButton; // ++
        public SimpleRepeatButton zoomOutButton; // ---

        public Button zoomLevelUp;
        public Button zoomLevelDown;

        public RectTransform mapViewPivot;
        public Camera mapCamera;
        /// <summary>
        /// Real time of the last finger down on the map area, used to tell taps from drags.
        /// </summary>
        public float timeClicked;
        public GameObject mapDecorations;

        public Action<Vector2> onMapClick;
        public Action onZoomUp;
        public Action onZoomDown;

        /// <summary>
        /// Limits for the camera's x and z, set in Init.
        /// </summary>
        private Vector2 minCameraMove;
        private Vector2 maxCameraMove;

        private Vector2 mapLastPosition;
        private bool isCameraMoving;
        /// <summary>
        /// Zoom-step factor that scales drag distance. It changes only through OnZoomChange.
        /// </summary>
        private float zoomValue = 1;

        void Awake()
        {
            // Added once per connector, so it stays wired across map openings.
            closeButton.onClick.AddListener(() => Manager.Get<StateMachineManager>().PopState());
        }

        public void Init(Texture map, Color waterColor, Vector2i playerPosition, Camera mapCamera, GameObject mapObject)
        {
            fakeWater.color = waterColor;
            realMap.texture = map;
            this.mapCamera = mapCamera;
            // The camera may move half the plane width either way of its start. With the camera at
            // x 30700 and a 512 plane, x stays between 30444 and 30956.
            minCameraMove = new Vector2(mapCamera.transform.position.x - mapObject.transform.localScale.x / 2, mapCamera.transform.position.z - mapObject.transform.localScale.x / 2);
            maxCameraMove = new Vector2(mapCamera.transform.position.x + mapObject.transform.localScale.x / 2, mapCamera.transform.position.z + mapObject.transform.localScale.x / 2);

            InitMapArea();

            GameObject go = Instantiate(mapDecorations);
            // Decorations are parented to the map plane, so they take its scale and rotation and
            // are destroyed with the map.
            go.transform.SetParent(mapObject.transform);
        }

        private void InitMapArea()
        {
            mapArea.onFingerUp = (int data) =>
            {
                isCameraMoving = false;
                CheckClick();
            };

            mapArea.onFingerDown = (int data) =>
            {
                // A new press records its time and stops any drag still in progress.
                timeClicked = Time.realtimeSinceStartup;
                isCameraMoving = false;
            };
        }

        public void ZoomButtonsInit(bool levels)
        {
            // Step mode turns off the repeat components and uses the same objects' Buttons,
            // replacing the zoomLevelUp and zoomLevelDown fields. Their listeners call onZoomUp
            // and onZoomDown only when those are set.
            if (levels) // change Zoom levels
            {
                zoomInButton.enabled = false;
                zoomOutButton.enabled = false;
                zoomLevelUp = zoomInButton.GetComponent<Button>();
                zoomLevelDown = zoomOutButton.GetComponent<Button>();
                zoomLevelUp.onClick.AddListener(() =>
                {
                    if (onZoomUp != null)
                    {
                        onZoomUp();
                    }
                });
                zoomLevelDown.onClick.AddListener(() =>
                {
                    if (onZoomDown != null)
                    {
                        onZoomDown();
                    }
                });
            }
            else
            {
                zoomInButton.enabled = true;
                zoomOutButton.enabled = true;
            }

        }

        public void OnZoomChange(float value)
        {
            zoomValue = value;
        }

        private void CheckClick()
        {
            // A press shorter than 0.2 seconds of real time counts as a tap, e.g. down at 10.00
            // and up at 10.15, even if the finger moved.
            if (Time.realtimeSinceStartup - timeClicked < 0.2f)
            {
                OnMapClick();
            }
        }

        private void OnMapClick()
        {
            Vector2 clickPosition = GetInputPos();
            if (onMapClick != null)
            {
                // Local coordinates are relative to the area's pivot. Dividing by the size and
                // adding 0.5 gives 0 to 1 when the pivot is centred, e.g. x = -width/2 gives 0.
                clickPosition.x = (clickPosition.x / mapArea.rectTransform.rect.width) + 0.5f;
                clickPosition.y = (clickPosition.y / mapArea.rectTransform.rect.height) + 0.5f;
                onMapClick(clickPosition);
            }
        }

        void Update()
        {
            if (mapArea.pressed)
            {
                Vector2 movePosition = GetInputPos();
                // The first pressed frame only records the position, so no jump comes from a stale
                // mapLastPosition.
                if (isCameraMoving)
                {
                    InformCameraMoveDelta(movePosition - mapLastPosition);
                }

                isCameraMoving = true;
                mapLastPosition = movePosition;
            }
        }

        public void OnPolygonSelect(int polygonId)
        {
            currentMapDistrict.OnPolygonSelected(polygonId);
            teleportInfo.OnBiomSelected();
        }

        private Vector2 GetInputPos()
        {
            Vector2 inPos = Vector2.zero;
            Vector2 localpos = Vector2.zero;
            if (mapArea.fingerId != -1)
            {
                // Array.Find returns a default Touch when the finger is gone, which gives position
                // zero.
                inPos = Array.Find(Input.touches, touch => touch.fingerId == mapArea.fingerId).position;
            }
            else
            {
                inPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }

            // The null camera is the form used for a Screen Space - Overlay canvas.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(mapArea.rectTransform, inPos, null, out localpos);

            return localpos;
        }

        public void InformCameraMoveDelta(Vector2 delta)
        {
            // Drags cover less map when zoomed in. With zoomValue 0.5 a delta of (10, -4) moves
            // the camera by (-5, 0, 2), so the map follows the finger.
            delta = delta * zoomValue;
            Vector3 nextPosition = mapCamera.transform.position.Add(-delta.x, 0, -delta.y);
            // A move that would leave the bounds is dropped entirely, not clamped.
            if (nextPosition.x > minCameraMove.x && nextPosition.z > minCameraMove.y && nextPosition.x < maxCameraMove.x && nextPosition.z < maxCameraMove.y)
            {
                mapCamera.transform.position += new Vector3(-delta.x, 0, -delta.y);
            }
        }

        public void UpdateZoom(float value)
        {
            ScaleAround(realMap.rectTransform, mapViewPivot, Vector3.one * value);
        }

        private void ScaleAround(RectTransform target, RectTransform pivot, Vector3 scale)
        {
            // Briefly parents the pivot to the target. It then scales the target and shifts it by
            // how far the pivot moved, so the pivot keeps its screen position, and restores the
            // pivot's parent.
            var pivotParent = pivot.parent;
            var pivotPos = pivot.position;
            pivot.parent = target;
            target.localScale = scale;
            target.position += pivotPos - pivot.position;
            pivot.parent = pivotParent;
        }
    }
}
