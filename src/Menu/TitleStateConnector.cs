namespace Menu
{
    using Common.Managers.States.UI;
    using UnityEngine.UI;

    /// <summary>
    /// The title screen's UI.
    /// </summary>
    public class TitleStateConnector : UIConnector
    {
        /// <summary>
        /// Leads into the world.
        /// </summary>
        public Button playButton;
    }
}
