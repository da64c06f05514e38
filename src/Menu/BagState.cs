namespace Menu
{
    using Common.Managers;
    using Common.Managers.States;
    using Equipment;

    /// <summary>
    /// The bag: the player's items with their counts.
    /// </summary>
    public class BagState : LowPolyState<BagStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            connector.Init(Manager.Get<ItemManager>().playerItems.GetItemEntries(),
                () => Manager.Get<StateMachineManager>().PopState());
        }
    }
}
