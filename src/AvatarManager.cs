using Common.Managers;

/// <summary>
/// Keeps the player's chosen avatar.
/// </summary>
public class AvatarManager : Manager
{
    /// <summary>
    /// The index of the avatar picture.
    /// </summary>
    public int currentAvatar;
}
