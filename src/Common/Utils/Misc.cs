using System;

namespace Common.Utils
{
    public static class Misc
    {
        /// <summary>
        /// The current time in seconds since 1970-01-01 UTC.
        /// </summary>
        public static double GetTimeStampDouble()
        {
            return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
