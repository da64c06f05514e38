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
            Manager.Get<StateMachineManager>().PushState<MapState>(new MapStartState(sectorKeeper.GetPosibleWaterColor(), sectorKeeper.GetBiomTexture()));
        }

        public void OpenBuildState()
        {
            Manager.Get<StateMachineManager>().PushState<CatalogState>(new CatalogStartParameter { build = true });
        }

        public void OpenManageState()
        {
            Manager.Get<StateMachineManager>().PushState<ManagedState>();
        }

        public void GoToTestWorld()
        {
            throw new System.NotImplementedException();
        }
    }
}
