/*
 * Renders a MonthOfYear as an upper-case month abbreviation, with or without the year, by
 * formatting the first day of that month in the current culture.
 */
using System;
using Nornetix.Core.Data.Evalmaster;

namespace Nornetix.Core.Presentation.Extensions
{
    public static class FormattingExtensions
    {
        public static string AsMonthString(this MonthOfYear period)
        {
            return (new DateTime(period.Year, period.Month, 1)).ToString("MMM").ToUpperInvariant();
        }

        public static string AsMonthStringWithYear(this MonthOfYear period)
        {
            return (new DateTime(period.Year, period.Month, 1)).ToString("MMM, yyyy").ToUpperInvariant();
        }
    }
}
