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
            throw new System.NotImplementedException();
        }

        public void OpenPauseState()
        {
            Manager.Get<StateMachineManager>().PushState<PauseState>();
        }

        public void OpenCatalogState()
        {
            throw new System.NotImplementedException();
        }

        public void OpenMapState()
        {
            throw new System.NotImplementedException();
        }

        public void OpenBuildState()
        {
            throw new System.NotImplementedException();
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
