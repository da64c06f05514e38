// Stand-in for the Heyzap ad network: it loads no ads.
using Common.Managers;

namespace BrarimexCommon
{
    /// <summary>
    /// Wraps the ad network.
    /// </summary>
    public class HeyzapManagerV2 : Manager
    {
        /// <summary>
        /// Says whether the ad network has ads loaded; the stand-in loads none.
        /// </summary>
        public bool AreAnyAdsAvailable()
        {
            return false;
        }
    }
}
