namespace Menu
{
    using BrarimexCommon;

    /// <summary>
    /// The actions of the gameplay screen's debug buttons.
    /// </summary>
    public class DebugButtons
    {
        /// <summary>
        /// Turns ads off, as if the ad-free purchase had been made.
        /// </summary>
        public void OnRemoveAdsDebug()
        {
            MonoBehaviourSingleton<AdUnlockHandler>.get.IsAdsFree = true;
        }
    }
}
