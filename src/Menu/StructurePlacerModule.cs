namespace Menu
{
    /// <summary>
    /// The gameplay module that places a structure on the isometric grid.
    /// </summary>
    public class StructurePlacerModule : GameplayModule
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
