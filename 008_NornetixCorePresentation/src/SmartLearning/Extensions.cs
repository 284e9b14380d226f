/*
 * Formats a duration as whole minutes and seconds, with minutes not capped at 59, so 1 hour 2
 * minutes 5 seconds gives "62:05".
 */
using System;

namespace Nornetix.Core.Presentation.SmartLearning;

public static class Extensions
{
    public static string FormattedDuration(this TimeSpan duration)
    {
        return $"{(int)Math.Floor(duration.TotalMinutes):00}:{duration.Seconds:00}";
    }
}
