/*
 * Lets an int count of seconds convert directly into a TimeSpan.
 */
using System;

public static class TimeSpanExtensions
{
    public static TimeSpan SecondsToTimeSpan(this int seconds)
    {
        return TimeSpan.FromSeconds(seconds);
    }
}
