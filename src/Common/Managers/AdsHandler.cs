// Stand-in for the ad service: it shows no ads. Banners and interstitials do nothing, and a
// rewarded video reports at once that it was watched.
using System;

namespace Common.Managers
{
    /// <summary>
    /// Shows banners, interstitial videos and rewarded videos.
    /// </summary>
    public static class AdsHandler
    {
        /// <summary>
        /// Shows a rewarded video, then reports whether it was watched.
        /// </summary>
        public static void TryToShowRewardedVideo(Action<bool> onFinished)
        {
            onFinished(true);
        }

        /// <summary>
        /// Shows the banner (the stand-in has none).
        /// </summary>
        public static void TryToShowBanner(bool forced)
        {
        }

        /// <summary>
        /// Hides the banner (the stand-in has none).
        /// </summary>
        public static void HideBanner()
        {
        }

        /// <summary>
        /// Shows an interstitial video for the given context (the stand-in has none).
        /// </summary>
        public static void TryToShowVideo(string contextName, bool forced)
        {
        }
    }
}
