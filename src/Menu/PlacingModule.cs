/*
 * Moves a structure preview along the player's aim each frame, turns it in rotateStep steps and,
 * on confirm, places it into the chunk under it. The static ActivateMode stores the start data and
 * switches the player mode. The module is then started with a StructureModeData, which builds the
 * preview. Place chooses one of three ways from the start data, takes the structure from the bag
 * and ends the mode; cancel ends the mode without placing.
 */
namespace Menu
{
    using Common.Managers;
    using Equipment;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// What the placing modules share: the structure shows where the player looks, turns, and is
    /// placed on confirm.
    /// </summary>
    public class PlacingModule : GameplayModule
    {
        public Button placeButton;
        public Button rotateButton;
        public Button cancelButton;
        public float placeDistance = 6f;
        public float rotateStep = 90f;

        /// <summary>
        /// What ActivateMode was given, and the structure last picked up (placed again with its data).
        /// </summary>
        protected static FurniturePlacingModuleStartData startData;
        /// <summary>
        /// Both fields are static, so every placing module shares them, the free placer and the
        /// grid placer alike.
        /// </summary>
        protected static StructureInstanceData pickedUp;

        protected BaseStructure structure;
        protected GameObject preview;
        protected float yRot;

        protected static void ActivateMode(PlayerMode mode, FurniturePlacingModuleStartData startData)
        {
            PlacingModule.startData = startData;
            WorldSupervisor.instance.GetPlayerScript().ChangePlayerMode(mode);
        }

        /// <summary>
        /// The structure leaves the world for the bag.
        /// </summary>
        protected static void PickedUp(StructureInstanceData structureData)
        {
            // The bag gains one item under prefabID; Place later takes one under structName, so
            // picking a structure up and placing it again evens out when the two names match.
            pickedUp = structureData;
            Manager.Get<ItemManager>().playerItems.AddItem(structureData.prefabID, 1);
        }

        public override void Init(GameplayState gameplay)
        {
            base.Init(gameplay);
            placeButton.onClick.AddListener(Place);
            // Wraps at a full turn: at 270 with the default 90 step, the next press gives 0.
            rotateButton.onClick.AddListener(() => yRot = (yRot + rotateStep) % 360f);
            cancelButton.onClick.AddListener(() => DisableMode(moduleType));
        }

        public override void OnSetActive(ModuleStartData data)
        {
            base.OnSetActive(data);
            // The start data must be a StructureModeData, or the cast throws.
            structure = ((StructureModeData)data).baseStructure;
            yRot = 0f;
            preview = new GameObject("placingPreview");
            structure.SpawnToParent(preview.transform, Vector3.zero);
            // The preview's colliders are switched off so it takes part in no physics or raycasts
            // while it follows the aim.
            foreach (Collider part in preview.GetComponentsInChildren<Collider>())
            {
                part.enabled = false;
            }
            UpdatePreview();
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
            // A new preview is built on each activation, so this one is destroyed here.
            Destroy(preview);
        }

        private void Update()
        {
            UpdatePreview();
        }

        /// <summary>
        /// Puts the structure on the ground where the player looks, at most placeDistance away.
        /// </summary>
        private void UpdatePreview()
        {
            Transform view = CameraCache.mainCamera.transform;
            RaycastHit hit;
            // Fallback point: placeDistance ahead on the level, e.g. an eye at (0,10,0) looking
            // down along z gives (0,10,6).
            Vector3 point = view.position + Vector3.ProjectOnPlane(view.forward, Vector3.up).normalized * placeDistance;
            // The aim itself wins if it meets terrain within placeDistance; else a ray cast down
            // from 50 above the fallback point, reaching 150 below it, finds the ground; if both
            // miss, the preview hangs at the fallback point.
            if (Physics.Raycast(view.position, view.forward, out hit, placeDistance, LayerConst.GetTerrainLayerMask()))
            {
                point = hit.point;
            }
            else if (Physics.Raycast(point + Vector3.up * 50f, Vector3.down, out hit, 200f, LayerConst.GetTerrainLayerMask()))
            {
                point = hit.point;
            }

            preview.transform.position = GetPlacePosition(point);
            preview.transform.rotation = Quaternion.Euler(0f, yRot, 0f);
        }

        /// <summary>
        /// Hook for subclasses: the grid placer rounds x and z to the chunk-data step, while this
        /// base keeps the point as it is.
        /// </summary>
        protected virtual Vector3 GetPlacePosition(Vector3 point)
        {
            return point;
        }

        /// <summary>
        /// Places the structure through BaseStructure.Place in the chunk under it, owned by the
        /// player, and takes it from the bag.
        /// </summary>
        private void Place()
        {
            WorldSupervisor world = WorldSupervisor.instance;
            int size = world.worldConfig.sizeOfChunk;
            Vector3 position = preview.transform.position;
            ChunkIndex index = ChunkIndex.GetFromPosition(position, size);
            // The position becomes grid coordinates within the chunk's data, the form the
            // structure data keeps.
            Vector2 placePosition = index.RealPositionToGrid(position, size, world.worldConfig.dataSize);

            // Construction site: the placeable's site structure is placed instead of the
            // structure, tagged with the placeable and its name.
            if (startData != null && startData.constructionSite)
            {
                PlaceableObject placeable = startData.placeable;
                StructureInstanceData site = new StructureInstanceData(placeable.constructionSiteStructure.structName, placePosition,
                    Vector3.zero, yRot, BiomChecker.WorldPositionToBiom(position), Vector3.one, true, "player");
                site.spawnedPlaceable = placeable;
                site.ingamePlaceableName = placeable.placeableName;
                placeable.constructionSiteStructure.Place(index, site);
                structure.OnPlaced(true);
            }
            else if (startData != null && startData.placeable != null)
            {
                // A placeable without a site: the structure itself is placed under the placeable's
                // name; constructionSite is false here, so OnPlaced gets false.
                structure.Place(index, placePosition, Vector3.zero, yRot, BiomChecker.WorldPositionToBiom(position), Vector3.one,
                    true, "player", startData.placeable.placeableName);
                structure.OnPlaced(startData.constructionSite);
            }
            else
            {
                // Otherwise the picked-up data is reused when it belongs to this structure and
                // keeps its other values; only position and rotation are new, and its stored
                // height is cleared.
                StructureInstanceData data = pickedUp != null && pickedUp.prefabID == structure.structName ? pickedUp
                    : new StructureInstanceData(structure.structName, placePosition, Vector3.zero, yRot,
                        BiomChecker.WorldPositionToBiom(position), Vector3.one, true, "player");
                data.placePosition = placePosition;
                data.yRot = yRot;
                data.yPosition = null;
                // Cleared so the picked-up data is reused only once.
                pickedUp = null;
                structure.Place(index, data);
            }

            // In all three cases one item under the structure's name leaves the bag; then the
            // start data is dropped and the mode ends.
            Manager.Get<ItemManager>().playerItems.DecreaseItem(structure.structName, 1);
            startData = null;
            DisableMode(moduleType);
        }
    }
}
