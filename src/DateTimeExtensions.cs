using System;

public static class DateTimeExtensions
{
    /// <summary>
    /// Ticks passed from start until now.
    /// </summary>
    public static long GetTicksSince(this DateTime start)
    {
        return (DateTime.Now - start).Ticks;
    }
}
