using System;

/// <summary>
/// Remote settings of the flying promo.
/// </summary>
[Serializable]
public class PromoSettings
{
    /// <summary>
    /// How long, in seconds, a watched promo lets the player fly.
    /// </summary>
    public float flyingTime;

    public float GetFlyingTime()
    {
        return flyingTime;
    }
}
