/*
 * TimeAgo measures the span up to DateTime.Now, picks the largest unit that fits and truncates the
 * count to that unit. Ago joins the count and unit, and adds an s unless the count is 1.
 */
using System;

namespace Utilities
{
    public static class DateFormater
    {
        /// <summary>
        /// Tells how long ago a date was, e.g. "just now", "5 minutes ago", "1 day ago".
        /// </summary>
        public static string TimeAgo(DateTime date)
        {
            // A future date gives a negative span, which passes the first test and reads "just
            // now".
            TimeSpan span = DateTime.Now - date;
            if (span.TotalMinutes < 1)
                return "just now";
            if (span.TotalHours < 1)
                return Ago((int)span.TotalMinutes, "minute");
            if (span.TotalDays < 1)
                return Ago((int)span.TotalHours, "hour");
            if (span.TotalDays < 30)
                return Ago((int)span.TotalDays, "day");
            // Months are whole 30-day blocks: 45 days gives 1 month, and 364 days gives 12.
            if (span.TotalDays < 365)
                return Ago((int)(span.TotalDays / 30), "month");
            return Ago((int)(span.TotalDays / 365), "year");
        }

        private static string Ago(int count, string unit)
        {
            return count + " " + unit + (count == 1 ? "" : "s") + " ago";
        }
    }
}
