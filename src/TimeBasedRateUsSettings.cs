using System;

/// <summary>
/// Remote settings of the rate-us reminder, shown once the player has played long enough.
/// </summary>
[Serializable]
public class TimeBasedRateUsSettings
{
    /// <summary>
    /// Whether the reminder is shown at all.
    /// </summary>
    public bool enabled;

    /// <summary>
    /// The play time, in seconds, from which the reminder is shown.
    /// </summary>
    public int reminderTime;

    /// <summary>
    /// Says whether the reminder is due at the given play time, in seconds.
    /// </summary>
    public bool HasToShowRateReminder(int timeNow)
    {
        return enabled && timeNow >= reminderTime;
    }
}
