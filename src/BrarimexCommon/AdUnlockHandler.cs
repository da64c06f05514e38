// Stand-in for the ad-free purchase: the stand-in store sells nothing, so ads are never bought
// off. Only test code sets IsAdsFree.
namespace BrarimexCommon
{
    /// <summary>
    /// Says whether the player has bought ad-free play.
    /// </summary>
    public class AdUnlockHandler : MonoBehaviourSingleton<AdUnlockHandler>
    {
        /// <summary>
        /// True when ad-free play was bought: no banner and no interstitial is shown.
        /// </summary>
        public bool IsAdsFree { get; set; }
    }
}
