namespace Menu
{
    using Common.Managers;
    using Common.Managers.States;

    /// <summary>
    /// The reminder that asks the player to rate the game; "later" closes it.
    /// </summary>
    public class RateUsState : LowPolyState<RateUsStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            connector.laterButton.onClick.RemoveAllListeners();
            connector.laterButton.onClick.AddListener(() => Manager.Get<StateMachineManager>().PopState());
        }
    }
}
