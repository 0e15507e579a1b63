using System;
using System.Globalization;
using System.Text;
using Alvotia.RestfulService;
using Jalnodor.Libraries.Nucleus;

namespace Alvotia
{
    /// <summary>
    /// Saved date strings, Unix timestamps, timers measured against server time, and the display
    /// text of a duration.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Dates are saved with second precision in one fixed culture, so saves read back the same
        /// on every device.
        /// </summary>
        public const string k_serializationFormat = "MM/dd/yyyy HH:mm:ss";
        public static readonly IFormatProvider k_serializationFormatProvider = CultureInfo.InvariantCulture;

        private static readonly string[] k_unitNames = { "d", "h", "m", "s" };
        private static readonly long[] k_unitSeconds = { 86400, 3600, 60, 1 };

        private static string m_defaultFormat = "{0}u";

        /// <summary>
        /// Format of one part of a display string: {0} is the number and the letter u stands for
        /// the unit. Example: "{0}u" gives "2h 15m".
        /// </summary>
        public static string DefaultFormat
        {
            get { return m_defaultFormat; }
            set { m_defaultFormat = value; }
        }

        public static string Serialize(DateTime dateTime)
        {
            return dateTime.ToString(k_serializationFormat, k_serializationFormatProvider);
        }

        /// <summary>
        /// Reads a string written by Serialize; on failure valid is false and default(DateTime)
        /// comes back.
        /// </summary>
        public static DateTime Deserialize(string s, out bool valid)
        {
            DateTime result;
            valid = DateTime.TryParseExact(s, k_serializationFormat, k_serializationFormatProvider, DateTimeStyles.None, out result);
            return valid ? result : default(DateTime);
        }

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC.
        /// </summary>
        public static long DateTimeToUnixTime(DateTime dateTime)
        {
            return DateTimeEx.ToUTCUnixTimestamp(dateTime);
        }

        /// <summary>
        /// The UTC time of a Unix timestamp in seconds.
        /// </summary>
        public static DateTime UnixTimeToDateTime(long unixTime)
        {
            return unixTime.FromUTCUnixTimestamp();
        }

        /// <summary>
        /// Time left, against server time, on a timer of the given length started at start.
        /// Negative once the timer has run out.
        /// </summary>
        public static TimeSpan GetTimeRemaining(DateTime start, int minutes)
        {
            return start.AddMinutes(minutes) - ServiceSession.ServerNow;
        }

        /// <summary>
        /// GetTimeRemaining in minutes.
        /// </summary>
        public static float GetMinutesRemaining(DateTime start, float minutes)
        {
            return (float)(start.AddMinutes(minutes) - ServiceSession.ServerNow).TotalMinutes;
        }

        public static string GetTimeDisplayString(float minutes, bool showSeconds = false, string format = null)
        {
            return GetTimeDisplayString(TimeSpan.FromMinutes(minutes), showSeconds, format);
        }

        /// <summary>
        /// The largest unit of the duration and the unit below it when that is not zero, e.g.
        /// "1d 4h", "2h", "5m 30s". Without seconds, a part minute counts as a whole one, so a
        /// countdown shows "1m" until it ends. Negative durations show as zero. format defaults
        /// to DefaultFormat.
        /// </summary>
        public static string GetTimeDisplayString(TimeSpan time, bool showSeconds = false, string format = null)
        {
            if (format == null)
            {
                format = DefaultFormat;
            }
            string partFormat = format.Replace("u", "{1}");

            int lastUnit = showSeconds ? 3 : 2;
            long total = 0;
            if (time > TimeSpan.Zero)
            {
                total = (long)Math.Ceiling(time.TotalSeconds / k_unitSeconds[lastUnit]) * k_unitSeconds[lastUnit];
            }

            StringBuilder result = new StringBuilder();
            for (int i = 0; i <= lastUnit; i++)
            {
                long value = total / k_unitSeconds[i];
                total -= value * k_unitSeconds[i];

                if (result.Length > 0)
                {
                    if (value > 0)
                    {
                        result.Append(' ').Append(string.Format(partFormat, value, k_unitNames[i]));
                    }
                    break;
                }
                if (value > 0 || i == lastUnit)
                {
                    result.Append(string.Format(partFormat, value, k_unitNames[i]));
                }
            }
            return result.ToString();
        }
    }
}
