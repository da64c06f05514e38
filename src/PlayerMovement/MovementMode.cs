namespace PlayerMovement
{
    /// <summary>
    /// How the player moves. Walking, Riding and None move on land; Flying and Swimming fly.
    /// </summary>
    public enum MovementMode
    {
        Walking,
        Riding,
        None,
        Flying,
        Swimming
    }
}
