namespace Menu
{
    /// <summary>
    /// The gameplay module that places a structure freely in front of the player.
    /// </summary>
    public class FurniturePlacingModule : GameplayModule
    {
        public static void ActivateMode(BaseStructure structure, FurniturePlacingModuleStartData startData)
        {
            throw new System.NotImplementedException();
        }

        public static void PickedUpStructure(StructureInstanceData structureData, ChunkIndex chunkIndex)
        {
            throw new System.NotImplementedException();
        }

        public static void DisableMode()
        {
            throw new System.NotImplementedException();
        }
    }
}
