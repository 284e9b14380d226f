/*
 * Observable, loadable source of RankInfo. It has a settable current time period, an observable of
 * time periods, a read-only activity type, and a Fetch call.
 */
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using System;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts.ActivityStatistics
{
    public interface IUserRankInfo : IObservable<RankInfo>, ILoadable
    {
        TimePeriod CurrentTimePeriod { get; set; }
        ActivityType CurrentActivityType { get; }
        IObservable<TimePeriod> TimePeriod { get; }
        void Fetch();
    }
}
