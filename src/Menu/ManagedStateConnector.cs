namespace Menu
{
    using System.Collections.Generic;
    using Common.Managers.States.UI;

    /// <summary>
    /// The UI of the list of built placeables.
    /// </summary>
    public class ManagedStateConnector : UIConnector
    {
        public void Init(List<PlaceableObject> placeables)
        {
            throw new System.NotImplementedException();
        }

        public void EnableEventEater(bool enable)
        {
            throw new System.NotImplementedException();
        }

        public void Refresh()
        {
            throw new System.NotImplementedException();
        }
    }
}
