/*
 * Formats a nullable time span, returning an empty string when there is no value.
 */
using System;

namespace Nornetix.Core.Presentation.Events
{
    public static class TimeFormatterExtensons
    {
        public static string Format(this ITimeFormatter formatter, TimeSpan? time)
        {
            return time.HasValue ? formatter.Format(time.Value) : string.Empty;
        }
    }
}
