/*
 * Spans an inclusive range of months with an attached frame. Contains tests whether a month falls
 * in the range, and GetPeriods lazily yields each month from From through To.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Evalmaster
{
    public class TimelineItem
    {
        public MonthOfYear From { get; set; }
        public MonthOfYear To { get; set; }
        public TimelineFrame Frame { get; set; }

        public bool Contains(MonthOfYear monthOfYear) => From <= monthOfYear && To >= monthOfYear;

        public IEnumerable<MonthOfYear> GetPeriods()
        {
            var period = From;

            // If From is after To, nothing is yielded.
            while (period <= To)
            {
                yield return period;

                period = period.AddMonths(1);
            }
        }
    }
}
