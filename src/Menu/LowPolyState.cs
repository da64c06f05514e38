/*
 * Base for the game's UI states: on start and on unfreeze it sets Time.timeScale from
 * GetTimescaleValue (0 unless overridden), asks for an ad banner when ShowsBanner is true and ads
 * are not unlocked, and switches the FPS reporter to Interface mode. Each update stores the whole
 * seconds since startup in PlayerPrefs, which ShowAdOrRateUs later reads to choose between the
 * rate-us popup and a video ad, and hides the banner whenever it should not be shown.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using BrarimexCommon;
using UnityEngine;

namespace Menu
{
    /// <summary>
    /// LowPolyState adds more functionality for default UIState
    /// At initiating it forces certain timeScale and deletes the ad banner.
    /// </summary>
    public class LowPolyState<T> : UIConnectedState<T> where T : UIConnector
    {
        protected virtual bool ShowsBanner
        {
            get { return true; }
        }

        public override void StartState(StartParameter startParameter)
        {
            base.StartState(startParameter);
            Time.timeScale = GetTimescaleValue();
            TryToShowBanner();
            SetFPSMode(GameMode.Interface);
            // Moving the connector to the last child of the canvas draws it above the UI that is
            // already there.
            connector.transform.SetSiblingIndex(Manager.Get<CanvasManager>().canvas.transform.childCount - 1);
        }

        protected void SetFPSMode(GameMode mode)
        {
            // With no FPS reporter registered, the mode is left as it was.
            if (Manager.Get<StatsManager>().TryToGetReporter(out FPSStatReporter reporter))
            {
                reporter.SetGameMode(mode);
            }
        }

        public virtual float GetTimescaleValue()
        {
            return 0;
        }

        public override void UnfreezeState()
        {
            base.UnfreezeState();

            Time.timeScale = GetTimescaleValue();
            TryToShowBanner();
            SetFPSMode(GameMode.Interface);
        }

        public override void UpdateState()
        {
            base.UpdateState();
            // The int cast drops the fraction, so 12.9 s is stored as 12; ShowAdOrRateUs reads
            // this value back.
            PlayerPrefs.SetInt("timeSinceStartup", (int)Time.realtimeSinceStartup);

            // Checked on every update, so the banner is hidden again if it appears while
            // ShowsBanner is false or ads are unlocked.
            if (!ShowsBanner || MonoBehaviourSingleton<AdUnlockHandler>.get.IsAdsFree)
            {
                AdsHandler.HideBanner();
            }
        }

        private void TryToShowBanner()
        {
            if (ShowsBanner && !MonoBehaviourSingleton<AdUnlockHandler>.get.IsAdsFree)
            {
                AdsHandler.TryToShowBanner(false);
                Debug.Log("trying to show banner");
            }
        }

        /// <summary>
        /// Calls ShowVideo or shows different ad based on ModelManager.timeBasedRateUs.hasToShowRateReminder
        /// </summary>
        public void ShowAdOrRateUs(string contextName)
        {
            // Defaults to 0 until UpdateState has stored a value.
            int timeNow = PlayerPrefs.GetInt("timeSinceStartup", 0);
            
            if (Manager.Get<ModelManager>().timeBasedRateUs.HasToShowRateReminder(timeNow))
            {
                Manager.Get<StateMachineManager>().PushState(typeof(RateUsState), null);
            }
            else if (!MonoBehaviourSingleton<AdUnlockHandler>.get.IsAdsFree) 
            {
                AdsHandler.TryToShowVideo(contextName, false);
            }
        }


        /// <summary>
        /// Triggers the action as if the rewarded video succeeded
        /// </summary>
        public void WatchVideoRewarded(string tag, System.Action<bool> onWatched)
        {
            // No video plays: the callback runs at once with true, and tag is not read.
            onWatched?.Invoke(true);
        }

        public void CloseAndPerformActionAsync(System.Action action)
        {
            Manager.Get<StateMachineManager>().PopState();
            StartCoroutine(WaitForChangeState(action));
        }

        private System.Collections.IEnumerator WaitForChangeState(System.Action action)
        {
            // Waiting for the end of the frame lets the pop finish before action runs.
            yield return new WaitForEndOfFrame();

            action?.Invoke();
        }
    }
} 
