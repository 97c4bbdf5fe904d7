/*
 * Adds extension syntax for turning an int Unix timestamp into a DateTime through DateTimeUtils.
 */
using System;

namespace AlriDex.Utils
{
    public static class DateTimeExtensions
    {
        public static DateTime FromUnixTimestamp(this int timestamp)
        {
            return DateTimeUtils.FromUnixTimestamp(timestamp);
        }
    }
}
