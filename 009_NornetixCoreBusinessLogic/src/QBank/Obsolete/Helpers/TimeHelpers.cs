/*
 * Formats the remaining test time and measures how far the client's UTC clock is from a server
 * timestamp.
 */
using System;

namespace Nornetix.Core.BusinessLogic.QBank.Obsolete.Helpers
{
    public static class TimeHelpers
    {
        public static string GetTimeLeftString(TimeSpan timeLeft)
        {
            // A zero or negative span gives an empty string.
            return timeLeft > TimeSpan.Zero ? Nornetix.Core.Infrastructure.Helpers.TimeFormatHelpers.ToShortTimeLeftFormat(timeLeft) : string.Empty;
        }

        public static TimeSpan CalculateClientServerTimeDifference(DateTime? serverTime)
        {
            if (!serverTime.HasValue)
                return TimeSpan.Zero;

            var clientTime = DateTime.UtcNow;

            // The result is positive when the client is ahead. For example, client 12:00:05
            // against server 12:00:00 gives +5 seconds.
            return (clientTime - serverTime) ?? TimeSpan.Zero;
        }
    }
}
