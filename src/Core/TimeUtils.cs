using System;

namespace Belsavel.Core
{
    /// <summary>
    /// Time in whole seconds since the Unix epoch (UTC), and the countdown formats of the views.
    /// Negative durations format as zero.
    /// </summary>
    public static class TimeUtils
    {
        private const long kSecondsPerMinute = 60;
        private const long kSecondsPerHour = 60 * kSecondsPerMinute;
        private const long kSecondsPerDay = 24 * kSecondsPerHour;

        /// <summary>
        /// The device clock.
        /// </summary>
        public static long UnixTime
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        /// <summary>
        /// The game's current time; the same clock as UnixTime.
        /// </summary>
        public static long Now
        {
            get { return UnixTime; }
        }

        /// <summary>
        /// The two largest units, each of two digits: "01d 05h" from a day on, "03h 07m" from an
        /// hour on, otherwise "02m 09s".
        /// </summary>
        public static string FormatTwoDigitDHMSString(long seconds)
        {
            seconds = Math.Max(0, seconds);
            long days = seconds / kSecondsPerDay;
            long hours = seconds % kSecondsPerDay / kSecondsPerHour;
            long minutes = seconds % kSecondsPerHour / kSecondsPerMinute;
            if (days > 0)
            {
                return string.Format("{0:00}d {1:00}h", days, hours);
            }
            if (hours > 0)
            {
                return string.Format("{0:00}h {1:00}m", hours, minutes);
            }
            return string.Format("{0:00}m {1:00}s", minutes, seconds % kSecondsPerMinute);
        }

        /// <summary>
        /// Hours, minutes and seconds as "HH:MM:SS"; hours go past 24 rather than into days.
        /// </summary>
        public static string FormatInHMS(long seconds)
        {
            seconds = Math.Max(0, seconds);
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / kSecondsPerHour, seconds % kSecondsPerHour / kSecondsPerMinute, seconds % kSecondsPerMinute);
        }

        /// <summary>
        /// The largest unit, followed by the next one when that is not zero: "45s", "2m",
        /// "2m 30s", "1h 5m", "3d 4h".
        /// </summary>
        public static string FormatShortTimeString(long seconds)
        {
            seconds = Math.Max(0, seconds);
            long[] sizes = { kSecondsPerDay, kSecondsPerHour, kSecondsPerMinute, 1 };
            string[] units = { "d", "h", "m", "s" };
            for (int i = 0; i < sizes.Length - 1; i++)
            {
                if (seconds >= sizes[i])
                {
                    string text = seconds / sizes[i] + units[i];
                    long next = seconds % sizes[i] / sizes[i + 1];
                    return next > 0 ? text + " " + next + units[i + 1] : text;
                }
            }
            return seconds + units[units.Length - 1];
        }
    }
}
