namespace BrarimexCommon
{
    /// <summary>
    /// What the player is doing, as the FPS statistics count it.
    /// </summary>
    public enum GameMode
    {
        Interface
    }
}
