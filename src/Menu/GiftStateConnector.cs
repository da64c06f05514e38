namespace Menu
{
    using System;
    using Common.Managers.States.UI;

    /// <summary>
    /// The UI of the gift popup.
    /// </summary>
    public class GiftStateConnector : UIConnector
    {
        public void Init(Action onClaim, string claimButtonText)
        {
            throw new NotImplementedException();
        }
    }
}
