/*
 * Integer extensions for readable durations: 5.Minutes() is TimeSpan.FromMinutes(5), and a
 * negative count gives a negative span.
 */
using System;

namespace Nornetix.CrossCutting.Extensions
{
    public static class TimeSpanExtensions
    {
        public static TimeSpan Minutes(this int minutes) => TimeSpan.FromMinutes(minutes);

        public static TimeSpan Seconds(this int seconds) => TimeSpan.FromSeconds(seconds);

        public static TimeSpan Milliseconds(this int milliseconds) => TimeSpan.FromMilliseconds(milliseconds);
    }
}
