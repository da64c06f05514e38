/*
 * Drives the panel for an object under construction. On activation it takes the SpawningStructure
 * from the start data, sets the slider range to the building duration, shows the translated name
 * and builds the skip label from the ad reward config. Each frame, Update refreshes progress and
 * the countdown from TimerManager. Once the structure is gone, Update instead asks the player to
 * update gameplay. The skip button plays a rewarded video and asks PlaceableManager to skip the
 * object only if the video was watched.
 */
using System;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    public class ConstructionSiteModule : GameplayModule
    {
        public Slider constructionProgress;
        public Text constructionTimer;
        public SpawningStructure constructionSite;
        public Text constructionName;
        public Button skipButton;

        private Text skipText;

        public override void Init(GameplayState gameplay)
        {
            base.Init(gameplay);

            skipButton.onClick.AddListener(() => { SkipButton(); });
        }

        public override void OnSetActive(ModuleStartData data)
        {
            GameobjectStartData gbsd = data as GameobjectStartData;
            // The label Text is looked up again on every activation as the first Text found under
            // the skip button.
            skipText = skipButton.GetComponentInChildren<Text>();

            // The config value is treated as seconds, divided by 60 and truncated; for example
            // 1800 gives 30 and 90 gives 1.
            int buildingMinutes = (int) (Manager.Get<ModelManager>().adRewardsSettings.GetConfigForName("buildingskip")
                                             .value / 60f);
            skipText.text = string.Format(
                Manager.Get<TranslationsManager>().GetText("building.finish", "Skip {0} Minutes"), buildingMinutes);

            constructionSite = gbsd.obj.GetComponent<SpawningStructure>();
            constructionProgress.minValue = 0f;
            // The slider's range uses the same units as the timer's time left, so the two can be
            // subtracted in RefreshSlider.
            constructionProgress.maxValue = constructionSite.GetPlaceable().buildingDuration;
            constructionName.text = constructionSite.GetPlaceable().GetCurrentWorldRep().GetTranslatedName();
        }

        public void SkipButton()
        {
            // The callback reports whether the video was seen; when it was not, nothing is
            // skipped.
            AdsHandler.TryToShowRewardedVideo(delegate(bool seen)
            {
                if (seen)
                {
                    Manager.Get<PlaceableManager>().OnObjectSkipButton(constructionSite.GetPlaceable());
                }
            });
        }

        void Update()
        {
            // Unity's overloaded equality treats a destroyed component as null, so once the
            // structure object is gone this hands control back to the player instead of reading
            // its timer.
            if (constructionSite == null)
            {
                WorldSupervisor.instance.GetPlayerScript().TryToUpdateGameplay();
            }
            else
            {
                RefreshSlider();
            }
        }

        void RefreshSlider()
        {
            // Progress counts up as time runs down; with a duration of 600 and 150 left, the
            // slider shows 450.
            constructionProgress.value = constructionProgress.maxValue -
                                         Manager.Get<TimerManager>()
                                             .GetTimeLeft(constructionSite.GetPlaceable().GetTimerKey());

            // Remaining time is recovered as max minus value, each truncated to int; 600 minus 450
            // gives 150 seconds, shown as 00:02:30.
            TimeSpan timeSpan =
                TimeSpanExtensions.SecondsToTimeSpan((int) constructionProgress.maxValue -
                                                     (int) constructionProgress.value);
            constructionTimer.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes,
                timeSpan.Seconds);
        }

        public override Vector3 GetModelPosition()
        {
            return constructionSite == null
                ? Vector3.zero
                : constructionSite.transform.position;
        }
    }
}
