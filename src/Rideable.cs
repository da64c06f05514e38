using UnityEngine;

/// <summary>
/// A mob the player can mount and ride.
/// </summary>
public class Rideable : MonoBehaviour
{
    public bool isMounted;

    public void Mount()
    {
        throw new System.NotImplementedException();
    }

    public void Dismount()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Leaves the mount without changing the player's movement mode.
    /// </summary>
    public void SoftDismount()
    {
        throw new System.NotImplementedException();
    }
}
