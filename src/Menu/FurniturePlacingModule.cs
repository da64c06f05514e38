namespace Menu
{
    /// <summary>
    /// The gameplay module that places a structure freely in front of the player.
    /// </summary>
    public class FurniturePlacingModule : PlacingModule
    {
        public static void ActivateMode(BaseStructure structure, FurniturePlacingModuleStartData startData)
        {
            ActivateMode(PlayerMode.GetFurnitureMode(structure), startData);
        }

        public static void PickedUpStructure(StructureInstanceData structureData, ChunkIndex chunkIndex)
        {
            PickedUp(structureData);
        }

        public static void DisableMode()
        {
            DisableMode(GameplayModules.FurniturePlacing);
        }
    }
}
