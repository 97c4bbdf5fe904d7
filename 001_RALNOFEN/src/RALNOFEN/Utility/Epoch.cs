using System;

namespace RALNOFEN.Utility
{
    public static class Epoch
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // Milliseconds since the Unix epoch (UTC)
        public static double Time => (DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
    }
}
