namespace Menu
{
    using Common.Managers.States.UI;
    using UnityEngine.UI;

    /// <summary>
    /// The rate-us reminder's UI.
    /// </summary>
    public class RateUsStateConnector : UIConnector
    {
        /// <summary>
        /// Closes the reminder.
        /// </summary>
        public Button laterButton;
    }
}
