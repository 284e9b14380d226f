/*
 * Keeps two lists of timeline items, upcoming and open, each created empty and not reassignable.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Data.Evalmaster
{
    public class Timeline
    {
        public IList<TimelineItem> Upcoming { get; } = new List<TimelineItem>();
        public IList<TimelineItem> Open { get; } = new List<TimelineItem>();
    }
}
