/*
 * Converts between DateTime and whole seconds since the Unix epoch in UTC, stored as 32-bit ints.
 */
using System;

namespace AlriDex.Utils
{
    public class DateTimeUtils
    {
        public static DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public static int ToUnixTimestamp(DateTime value)
        {
            // Converts to UTC first, then truncation drops the fractional seconds before the int
            // cast.
            return (int)Math.Truncate(value.ToUniversalTime().Subtract(Epoch).TotalSeconds);
        }
        
        public static int UnixTimestamp()
        {
            return (int)Math.Truncate(DateTime.UtcNow.Subtract(Epoch).TotalSeconds);
        }

        public static DateTime FromUnixTimestamp(int timestamp)
        {
            return Epoch.AddSeconds(timestamp);
        }
    }
}
