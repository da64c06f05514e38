namespace Menu
{
    using System;
    using Common.Managers.States.UI;
    using UnityEngine.UI;

    /// <summary>
    /// The UI of the flying promo popup.
    /// </summary>
    public class PromoPopupStateConnector : UIConnector
    {
        public Button watchButton;

        public void Init(Action onWatch)
        {
            throw new NotImplementedException();
        }

        public void UpdateRemoveAds()
        {
            throw new NotImplementedException();
        }

        public void UpdateSlider(float maxFlightTime, float timeLeft)
        {
            throw new NotImplementedException();
        }
    }
}
