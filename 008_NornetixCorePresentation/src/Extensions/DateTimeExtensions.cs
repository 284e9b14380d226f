/*
 * Formats DateTime values for display. TimeAgo turns the gap to a reference time into a phrase
 * such as "3 hours ago", using English templates held in DateTimeFormatStrings. The other helpers
 * convert to local time and apply fixed custom patterns, and their nullable overloads return an
 * empty string for null.
 */
using System;

namespace Nornetix.Core.Presentation.Extensions
{
    /// <summary>
    /// Each field is a composite format template whose {0} receives the count; the singular field
    /// is chosen when the count is 1.
    /// </summary>
    public class DateTimeFormatStrings
    {
        public string SecondAgo;
        public string SecondsAgo;

        public string MinuteAgo;
        public string MinutesAgo;

        public string HourAgo;
        public string HoursAgo;

        public string DayAgo;
        public string DaysAgo;

        public string MonthAgo;
        public string MonthsAgo;

        public string YearAgo;
        public string YearsAgo;
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Builds a fresh set of English templates on every call.
        /// </summary>
        private static DateTimeFormatStrings GetFormatString()
        {
            return new DateTimeFormatStrings()
            {
                SecondAgo = "{0} second ago",
                SecondsAgo = "{0} seconds ago",
                MinuteAgo = "{0} minute ago",
                MinutesAgo = "{0} minutes ago",
                HourAgo = "{0} hour ago",
                HoursAgo = "{0} hours ago",
                DayAgo = "{0} day ago",
                DaysAgo = "{0} days ago",
                MonthAgo = "{0} month ago",
                MonthsAgo = "{0} months ago",
                YearAgo = "{0} year ago",
                YearsAgo = "{0} years ago"
            };
        }
        
        public static string TimeAgo(this DateTime dateTime)
        {
            // Measures against the current UTC time, so dateTime is expected to be in UTC.
            return TimeAgo(dateTime, DateTime.UtcNow);
        }
        public static string TimeAgo(this DateTime dateTime, DateTime relativeTo)
        {
            TimeSpan timeSpan = relativeTo - dateTime;
            var  formatStrings = GetFormatString();
            
	        // Years and months round up any remainder: 400 days is 400/365 = 1 plus a remainder,
	        // giving "2 years ago"; exactly 365 days is not over 365 and falls to months as 365/30
	        // = 12 plus a remainder, giving "13 months ago".
	        if (timeSpan.Days > 365)
	        {
	            int years = (timeSpan.Days / 365);
	            if (timeSpan.Days % 365 != 0)
		            years += 1;
	        	return String.Format(years == 1 ? formatStrings.YearAgo : formatStrings.YearsAgo,years);
	        }
          if (timeSpan.Days > 30)
	        {
	            int months = (timeSpan.Days / 30);
	            if (timeSpan.Days % 30 != 0)
		            months += 1;
	        	return String.Format(months == 1 ? formatStrings.MonthAgo : formatStrings.MonthsAgo,months);
	        }
        	// Below 31 days only the largest non-zero unit is reported, e.g. 1 hour 20 minutes
        	// gives "1 hour ago".
        	if (timeSpan.Days > 0)
	        	return String.Format(timeSpan.Days == 1 ? formatStrings.DayAgo : formatStrings.DaysAgo,timeSpan.Days);
	        if (timeSpan.Hours > 0)
		        return String.Format(timeSpan.Hours == 1 ? formatStrings.HourAgo : formatStrings.HoursAgo,timeSpan.Hours);
	        if (timeSpan.Minutes > 0)
		        return String.Format(timeSpan.Minutes == 1 ? formatStrings.MinuteAgo : formatStrings.MinutesAgo,timeSpan.Minutes);
	        // Zero seconds uses the plural template, so two identical times give "0 seconds ago".
	        if (timeSpan.Seconds > 1 || timeSpan.Seconds == 0)
		        return String.Format(formatStrings.SecondsAgo,timeSpan.Seconds);
	        if (timeSpan.Seconds == 1)
		        return String.Format(formatStrings.SecondAgo,timeSpan.Seconds);
	        return String.Empty;
        }
        
        public static string ShortDateString(this DateTime date)
        {
            // ToLocalTime converts from UTC, and in a custom pattern '/' and tt take the current
            // culture's date separator and AM/PM designator.
            return date.ToLocalTime().ToString("MM/dd/yyyy");
        }

        public static string DateTimeString(this DateTime date)
        {
            return date.ToLocalTime().ToString("h:mmtt MM/dd/yy");
        }

        public static string ToDayString(this DateTime date)
        {
            return date.ToLocalTime().ToString("ddd, MMMM dd");
        }

        public static string DateTimeString(this DateTime? date)
        {
            return date is not null ? DateTimeString(date.Value) : string.Empty;
        }

        public static string ShortDateString(this DateTime? date)
        {
            return date is not null ? ShortDateString(date.Value) : string.Empty;
        }
    }
}
