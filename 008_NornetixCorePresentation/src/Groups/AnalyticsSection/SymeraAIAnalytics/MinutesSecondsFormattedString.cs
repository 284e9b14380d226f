/*
 * Formats a TimeSpan as whole total minutes plus its seconds component. For example, 1:05:09 gives
 * "65m 9s", and fractional seconds are dropped.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics
{
    public class MinutesSecondsFormattedString : IString
    {
        private readonly TimeSpan span;

        public MinutesSecondsFormattedString(TimeSpan span)
        {
            this.span = span;
        }

        public override string ToString()
        {
            return $"{(int)span.TotalMinutes}m {span.Seconds}s";
        }
    }
}
