/*
 * Adapts one resident's Symera info for display. It builds a completion percentage from completed
 * and total seconds, plus formatted time strings. When the total is zero, Progress stays null and
 * TimeProgress holds empty strings, so no division by zero happens.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics
{
    public class SymeraAIResidentViewModel
    {
        public SymeraAIResidentViewModel(SymeraResidentInfo info, INavigationService navigation)
        {
            Info = new ResidentInfoViewModel(info, navigation);

            if (!info.TimeTotal.Equals(TimeSpan.Zero))
            {
                // For example, 30 minutes of 60 gives Percentage(1800, 3600), which is then passed
                // through NormalizeFrom0To100.
                Progress = new Percentage(info.TimeCompleted.TotalSeconds, info.TimeTotal.TotalSeconds).NormalizeFrom0To100();
                TimeProgress = new TimeProgress(info.TimeCompleted, info.TimeTotal);
            }
            else
            {
                TimeProgress = new TimeProgress();
            }
        }

        public ResidentInfoViewModel Info { get; }

        public Percentage? Progress { get; }

        public TimeProgress TimeProgress { get; }
    }
}
