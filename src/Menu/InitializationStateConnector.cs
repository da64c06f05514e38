namespace Menu
{
    using Common.Managers.States.UI;

    /// <summary>
    /// Class InitializationStateConnector.
    /// Implements the <see cref="Common.Managers.States.UI.UIConnector" />
    /// </summary>
    /// <seealso cref="Common.Managers.States.UI.UIConnector" />
    public class InitializationStateConnector : UIConnector
    {
        /// <summary>
        /// Awakes this instance.
        /// </summary>
        private void Awake()
        {
        }
    }
}
