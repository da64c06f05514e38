namespace Mobs
{
    /// <summary>
    /// How a mob moves; MobMovementDecider maps each value to a behaviour tree.
    /// </summary>
    public enum MobLogic
    {
        WANDER,
        FOLLOW_PLAYER
    }
}
