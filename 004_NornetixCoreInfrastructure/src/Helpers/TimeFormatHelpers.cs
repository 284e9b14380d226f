/*
 * Formats remaining time with localized templates through Localizer, so Localizer.LocaleResolver
 * must be set first or these methods throw.
 */
using System;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Infrastructure.Helpers
{
    public static class TimeFormatHelpers
    {
        public static string ToLongTimeLeftFormat(this TimeSpan timeSpan)
        {
            // Whole minutes come from truncated TotalMinutes, so hours fold into minutes: 1 h 5
            // min 7 s passes 65 and 7 to the template.
            return String.Format(Localizer.Localize("Long_Time_Left_Format"), Math.Truncate(timeSpan.TotalMinutes), timeSpan.Seconds);
        }
        public static string ToShortTimeLeftFormat(this TimeSpan timeSpan)
        {
            return String.Format(Localizer.Localize("Short_Time_Left_Format"), Math.Truncate(timeSpan.TotalMinutes), timeSpan.Seconds);
        }
        public static string ToLongSecondsString(this TimeSpan timeSpan)
        {
            return $"{Math.Truncate(timeSpan.TotalSeconds)} {Localizer.Localize("sec")}";
        }
    }
}
