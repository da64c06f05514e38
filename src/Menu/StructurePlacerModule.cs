namespace Menu
{
    using UnityEngine;

    /// <summary>
    /// The gameplay module that places a structure on the isometric grid: the position snaps to
    /// the grid of the chunk data.
    /// </summary>
    public class StructurePlacerModule : PlacingModule
    {
        public static void ActivateMode(BaseStructure structure, FurniturePlacingModuleStartData startData)
        {
            ActivateMode(PlayerMode.GetStructureMode(structure), startData);
        }

        public static void PickedUpStructure(StructureInstanceData structureData, ChunkIndex chunkIndex)
        {
            PickedUp(structureData);
        }

        public static void DisableMode()
        {
            DisableMode(GameplayModules.StructurePlacing);
        }

        protected override Vector3 GetPlacePosition(Vector3 point)
        {
            float step = WorldSupervisor.GetDataSizeDifference();
            return new Vector3(RoundPosition.RoundToNearest(point.x, step), point.y, RoundPosition.RoundToNearest(point.z, step));
        }
    }
}
