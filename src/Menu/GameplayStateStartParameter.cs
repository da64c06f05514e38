namespace Menu
{
    using Common.Managers.States;

    /// <summary>
    /// Starts the gameplay state.
    /// </summary>
    public class GameplayStateStartParameter : StartParameter
    {
        /// <summary>
        /// Whether a wait is shown on entering; the states that come back to gameplay from an
        /// animation or a minigame turn it off.
        /// </summary>
        public bool showWait = true;
    }
}
