namespace Gameplay
{
    /// <summary>
    /// Hears the game's save and gameplay events through the GameCallbacksManager.
    /// </summary>
    public interface IGameCallbacksListener
    {
        void OnGameSavedFrequent();
        void OnGameSavedInfrequent();
        void OnGameplayStarted();
        void OnGameplayRestarted();
    }
}
