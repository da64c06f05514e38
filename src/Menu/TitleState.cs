namespace Menu
{
    using Common.Managers;
    using Common.Managers.States;

    /// <summary>
    /// The title screen; its play button leads into the world.
    /// </summary>
    public class TitleState : LowPolyState<TitleStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            connector.playButton.onClick.RemoveAllListeners();
            connector.playButton.onClick.AddListener(OnPlay);
        }

        /// <summary>
        /// Goes into the world.
        /// </summary>
        private void OnPlay()
        {
            Manager.Get<StateMachineManager>().SetState<InitializationState>(null);
        }
    }
}
