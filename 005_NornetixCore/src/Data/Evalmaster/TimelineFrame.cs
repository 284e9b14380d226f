/*
 * Holds a start day, an end day and a grade duration as plain integers.
 */
namespace Nornetix.Core.Data.Evalmaster
{
    public class TimelineFrame
    {
        public int StartDay { get; set; }
        public int EndDay { get; set; }
        public int GradeDuration { get; set; }
    }
}
