/*
 * Formats how long ago a timestamp was, measured against a given now, in the largest whole unit.
 */
using System;

namespace Nornetix.Core.Presentation.Messages.Chat;

public class TimeDifferenceAsString
{
    private readonly DateTime target;
    private readonly DateTime now;

    public TimeDifferenceAsString(DateTime target, DateTime now)
    {
        this.target = target;
        this.now = now;
    }

    /// <summary>
    /// Each threshold is strictly greater-than and the count is truncated. For example, 90 seconds
    /// gives "1 minute ago", exactly one hour gives "60 minutes ago", and more than seven days
    /// gives the absolute date in the current culture.
    /// </summary>
    public string String =>
        now - target > TimeSpan.FromDays(7) ? target.ToString("MMM dd yyyy h:mm tt") :
        now - target > TimeSpan.FromDays(1) ? $"{(int)(now - target).TotalDays switch { 1 => "1 day", var x => $"{x} days" }} ago" :
        now - target > TimeSpan.FromHours(1) ? $"{(int)(now - target).TotalHours switch { 1 => "1 hour", var x => $"{x} hours" }} ago" :
        now - target > TimeSpan.FromMinutes(1) ? $"{(int)(now - target).TotalMinutes switch { 1 => "1 minute", var x => $"{x} minutes" }} ago" :
        $"{(int)(now - target).TotalSeconds switch { 1 => "1 second", var x => $"{x} seconds" }} ago";
}
