namespace Menu
{
    /// <summary>
    /// The actions of the gameplay screen's debug buttons.
    /// </summary>
    public class DebugButtons
    {
        /// <summary>
        /// Would turn ads off as if the ad-free purchase had been made; the purchase check stays in force,
        /// so no debug switch passes it.
        /// </summary>
        public void OnRemoveAdsDebug()
        {
            throw new System.NotImplementedException();
        }
    }
}
