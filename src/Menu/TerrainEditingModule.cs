namespace Menu
{
    using Structures;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The gameplay module that raises and lowers the terrain: the ground under the aim goes up or
    /// down by a step in the height map, and its chunk is built again.
    /// </summary>
    public class TerrainEditingModule : GameplayModule
    {
        public Button raiseButton;
        public Button lowerButton;
        public Button closeButton;
        public float heightStep = 1f;
        public float editDistance = 20f;

        /// <summary>
        /// The side, in cells of the chunk data, of the square one edit changes.
        /// </summary>
        public int brushSize = 2;

        public static void ActivateMode()
        {
            WorldSupervisor.instance.GetPlayerScript().ChangePlayerMode(PlayerMode.GetTerrainEditingMode());
        }

        public static void DeactivateMode()
        {
            DisableMode(GameplayModules.TerrainEditing);
        }

        public override void Init(GameplayState gameplay)
        {
            base.Init(gameplay);
            raiseButton.onClick.AddListener(() => Edit(heightStep));
            lowerButton.onClick.AddListener(() => Edit(-heightStep));
            closeButton.onClick.AddListener(DeactivateMode);
        }

        /// <summary>
        /// Moves the ground under the aim by the given height.
        /// </summary>
        public void Edit(float height)
        {
            Transform view = CameraCache.mainCamera.transform;
            RaycastHit hit;
            if (!Physics.Raycast(view.position, view.forward, out hit, editDistance, LayerConst.GetTerrainLayerMask()))
            {
                return;
            }

            WorldSupervisor world = WorldSupervisor.instance;
            int size = world.worldConfig.sizeOfChunk;
            ChunkIndex index = ChunkIndex.GetFromPosition(hit.point, size);
            Chunk chunk = world.chunkCreator.chunkIndexToChunk[index];
            Vector2 cell = index.RealPositionToGrid(hit.point, size, world.worldConfig.dataSize);
            Rect region = new Rect(Mathf.Floor(cell.x - brushSize * 0.5f), Mathf.Floor(cell.y - brushSize * 0.5f), brushSize, brushSize);

            world.sectorKeeper.UseAffectedRegion(index, new AffectedRegion(null, region) { posY = hit.point.y + height });
            chunk.CreateChunk(chunk.currentLodNumber);
        }
    }
}
