/*
 * Loadable activity statistics record in which every field is an observable: the title, current
 * and total rank strings, the trend, and additional info with a flag for whether it is displayed.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using System;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts.ActivityStatistics
{
    public interface IActivityStatisticsRecordViewModel : ILoadable
    {
        IObservable<string> Title { get; }
        IObservable<string> CurrentRank { get; }
        IObservable<Trends> Trend { get; }
        IObservable<string> TotalRanks { get; }
        IObservable<bool> IsAdditionalInfoDisplayed { get; }
        IObservable<string> AdditionalInfo { get; }

        /// <summary>
        /// Trend direction; None is the default value.
        /// </summary>
        public enum Trends
        {
            None,
            Up,
            Down
        }
    }
}
