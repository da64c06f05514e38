// Stand-in for the privacy-policy consent popup: consent is given.
namespace BrarimexCommon
{
    /// <summary>
    /// Privacy-policy consent.
    /// </summary>
    public static class PolicyPopupModule
    {
        /// <summary>
        /// Says whether the player has accepted the privacy policy, so the game may start.
        /// </summary>
        public static bool AllowToStart()
        {
            return true;
        }
    }
}
