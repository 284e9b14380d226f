/*
 * Formats a TimeSpan with whole total hours, minutes and seconds. For example, 1:02:03 gives "1h
 * 2m 3s" and 26:00:05 gives "26h 0m 5s". Spans under one whole hour fall through to the
 * minutes-and-seconds form.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics
{
    public class HoursMinutesSecondsFormattedString : IString
    {
        private readonly TimeSpan span;

        public HoursMinutesSecondsFormattedString(TimeSpan span)
        {
            this.span = span;
        }

        public override string ToString()
        {
            return span switch
            {
                var _ when (int)span.TotalHours == 0 => new MinutesSecondsFormattedString(span).ToString(),
                var _ => $"{(int)span.TotalHours}h {span.Minutes}m {span.Seconds}s"
            };
        }
    }
}
