namespace Menu
{
    using Common.Managers;

    /// <summary>
    /// The actions of the gameplay screen's menu buttons.
    /// </summary>
    public class GameplayMenuButtons
    {
        public void OpenBagState()
        {
            Manager.Get<StateMachineManager>().PushState<BagState>();
        }

        public void OpenPauseState()
        {
            Manager.Get<StateMachineManager>().PushState<PauseState>();
        }

        public void OpenCatalogState()
        {
            Manager.Get<StateMachineManager>().PushState<CatalogState>();
        }

        public void OpenMapState()
        {
            SectorKeeper sectorKeeper = WorldSupervisor.instance.sectorKeeper;
            Manager.Get<StateMachineManager>().PushState<MapState>(new MapStartState(sectorKeeper.GetPossibleWaterColor(), sectorKeeper.GetBiomTexture()));
        }

        public void OpenBuildState()
        {
            Manager.Get<StateMachineManager>().PushState<CatalogState>(new CatalogStartParameter { build = true });
        }

        public void OpenManageState()
        {
            Manager.Get<StateMachineManager>().PushState<ManagedState>();
        }

        /// <summary>
        /// Starts the world again under the test world's name, so what is changed there is saved apart from the
        /// player's world; the player starts at the start position.
        /// </summary>
        public void GoToTestWorld()
        {
            WorldSupervisor world = WorldSupervisor.instance;
            // The player's world goes away as its far chunks do (saved, then destroyed) before the test world is made.
            foreach (Chunk chunk in world.chunkCreator.chunkIndexToChunk.Values)
            {
                Manager.Get<SaveTransformManager>().ChunkDespawned(chunk);
                UnityEngine.Object.Destroy(chunk.gameObject);
            }
            Manager.Get<StateMachineManager>().SetState<InitializationState>(new InitializationStateStartParam(world.worldConfig,
                world.sectorKeeper.GetCurrentSector(), "TestWorld", world.GetPlayerScript().defaultStartPosition));
        }
    }
}
