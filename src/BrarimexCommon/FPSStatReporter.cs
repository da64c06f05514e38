// Stand-in for the analytics FPS reporter: it sends nothing and only keeps the game mode.
namespace BrarimexCommon
{
    /// <summary>
    /// Reports frame rates per game mode.
    /// </summary>
    public class FPSStatReporter
    {
        /// <summary>
        /// The game mode the frame rates are counted for.
        /// </summary>
        public GameMode gameMode;

        /// <summary>
        /// Sets the game mode the frame rates are counted for.
        /// </summary>
        public void SetGameMode(GameMode mode)
        {
            gameMode = mode;
        }
    }
}
