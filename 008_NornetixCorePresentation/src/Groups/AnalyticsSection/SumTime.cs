/*
 * Sums a sequence of durations once, during construction, and exposes the total as Value.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class SumTime : IScalar<TimeSpan>
{
    /// <summary>
    /// An empty sequence gives TimeSpan.Zero, and a total beyond TimeSpan's range throws
    /// OverflowException.
    /// </summary>
    public SumTime(IEnumerable<TimeSpan> spans)
        => Value = spans.Aggregate(TimeSpan.Zero, (current, span) => current.Add(span));
    public TimeSpan Value { get; }
}
