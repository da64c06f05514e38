namespace Menu
{
    using System;
    using BrarimexCommon;
    using Common.Managers;
    using Common.Managers.States.UI;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The UI of the flying promo popup.
    /// </summary>
    public class PromoPopupStateConnector : UIConnector
    {
        public Button watchButton;

        public Button closeButton;

        /// <summary>
        /// The flight time left.
        /// </summary>
        public Slider flightSlider;

        /// <summary>
        /// The offer to buy ad-free play, shown while it is not bought.
        /// </summary>
        public GameObject removeAdsOffer;

        void Awake()
        {
            closeButton.onClick.AddListener(() => Manager.Get<StateMachineManager>().PopState());
        }

        public void Init(Action onWatch)
        {
            watchButton.onClick.RemoveAllListeners();
            watchButton.onClick.AddListener(() => onWatch());
            UpdateRemoveAds();
        }

        public void UpdateRemoveAds()
        {
            removeAdsOffer.SetActive(!MonoBehaviourSingleton<AdUnlockHandler>.get.IsAdsFree);
        }

        public void UpdateSlider(float maxFlightTime, float timeLeft)
        {
            flightSlider.maxValue = maxFlightTime;
            flightSlider.value = timeLeft;
        }
    }
}
