/*
 * Popup that offers a flight period for a rewarded video. While open it reports a timescale of 0,
 * and each update fills the connector's slider from the promo flight timer. After a watched video
 * the flight timer starts and the player switches to flying. Either outcome pops the popup and
 * refreshes the gameplay state.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Waterfall;
using UnityEngine;
using PlayerMovement;
using UnityEngine.UI;
using System.Collections;

namespace Menu
{
    public class PromoPopupState : LowPolyState<PromoPopupStateConnector>
    {
        /// <summary>
        /// Cleared by WatchAd and set again four real seconds later, so repeated taps cannot
        /// request several videos.
        /// </summary>
        bool canClick = true;
        /// <summary>
        /// Read from the promo settings on every access, not cached.
        /// </summary>
        public float maxFlightTime
        {
            get
            {
                return Manager.Get<ModelManager>().promoSettings.GetFlyingTime();
            }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            connector.Init(WatchAd);

            connector.watchButton.GetComponentInChildren<UnityEngine.UI.Text>().text = Manager.Get<TranslationsManager>().GetText("promo.flytime", "Start flying").ToUpper();
        }

        public override void UnfreezeState()
        {
            base.UnfreezeState();
            // Refreshes the remove-ads element each time this state is unfrozen.
            connector.UpdateRemoveAds();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            // The slider shows the time left on the flight timer against the full flight period.
            connector.UpdateSlider(maxFlightTime, Manager.Get<TimerManager>().GetTimeLeft("Timer_Flight_Promo"));
        }

        public void WatchAd()
        {
            if(canClick == false) { return; }

            canClick = false;
            StartCoroutine(WaitToShowAd());
            AdsHandler.TryToShowRewardedVideo(
                (bool watched) =>
                {
                    if (watched)
                    {
                        Manager.Get<TimerManager>().SetTimer("Timer_Flight_Promo", maxFlightTime);
                        WorldSupervisor.instance.GetPlayerScript().ChangeMovementType(MovementModeInformation.GetSimpleType(MovementMode.Flying));
                        Manager.Get<StateMachineManager>().PopState();
                        // The popup is popped before the gameplay state is fetched and refreshed.
                        Manager.Get<StateMachineManager>().GetStateInstance<GameplayState>().TryToUpdateFromPlayer();
                    }
                    else
                    {
                        Manager.Get<StateMachineManager>().PopState();
                        Manager.Get<StateMachineManager>().GetStateInstance<GameplayState>().TryToUpdateFromPlayer();
                    }
                });
        }

        IEnumerator WaitToShowAd()
        {
            // A real-time wait, so it still elapses while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(4f);
            canClick = true;
        }

        public override float GetTimescaleValue()
        {
            return 0;
        }
    }
}
