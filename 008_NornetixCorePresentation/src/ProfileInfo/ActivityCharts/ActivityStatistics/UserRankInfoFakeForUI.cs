/*
 * Implements IUserRankInfo with no network access, cycling through four fixed RankInfo values on a
 * timer. A loop started in the constructor repeats one step per value: mark busy, publish the
 * rank, wait 3 seconds, clear busy, wait 5 seconds. Each step takes 8 seconds and a full cycle 32
 * seconds. CurrentTimePeriod only republishes its value on TimePeriod and does not change the
 * ranks, and Fetch does nothing.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.CrossCutting.AsyncHelpers;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts.ActivityStatistics;

public class UserRankInfoFakeForUI : IUserRankInfo
{
    private readonly BehaviorSubject<bool> isBusy = new(false);
    /// <summary>
    /// A replay buffer of one means a subscriber that joins late immediately receives the latest
    /// rank.
    /// </summary>
    private readonly ReplaySubject<RankInfo?> rank = new(1);
    /// <summary>
    /// Starts at Quarter, so CurrentTimePeriod is readable before any value is set.
    /// </summary>
    private readonly BehaviorSubject<TimePeriod> timePeriodChanged = new(global::Nornetix.Core.Data.ActivityStatistics.TimePeriod.Quarter);

    /// <summary>
    /// Always reports PatientCare.
    /// </summary>
    public ActivityType CurrentActivityType { get; } = ActivityType.PatientCare;

    public UserRankInfoFakeForUI()
    {
        FetchTreeTimes();
    }

    /// <summary>
    /// async void, so the constructor returns at the first await while the loop keeps running. The
    /// loop has no exit condition and runs for as long as the process does.
    /// </summary>
    private async void FetchTreeTimes()
    {
        while (true)
        {
            isBusy.OnNext(true);
            rank.OnNext(new RankInfo()
            {
                PreviousRank = 0,
                Rank = 0,
                TotalCountForPreviousRank = 100,
                TotalRanksCount = 1000
            });

            // Busy stays true for 3 seconds after each rank is published.
            await 3.Seconds().Delay();

            isBusy.OnNext(false);

            await 5.Seconds().Delay();

            isBusy.OnNext(true);
            rank.OnNext(new RankInfo()
            {
                PreviousRank = 0,
                Rank = 10,
                TotalCountForPreviousRank = 100,
                TotalRanksCount = 1000
            });

            await 3.Seconds().Delay();

            isBusy.OnNext(false);

            await 5.Seconds().Delay();

            isBusy.OnNext(true);
            rank.OnNext(new RankInfo()
            {
                PreviousRank = 50,
                Rank = 30,
                TotalCountForPreviousRank = 100,
                TotalRanksCount = 1000
            });


            await 3.Seconds().Delay();

            isBusy.OnNext(false);

            await 5.Seconds().Delay();

            isBusy.OnNext(true);
            rank.OnNext(new RankInfo()
            {
                PreviousRank = 9,
                Rank = 2662,
                TotalCountForPreviousRank = 10,
                TotalRanksCount = 98234
            });


            await 3.Seconds().Delay();

            isBusy.OnNext(false);

            await 5.Seconds().Delay();
        }
    }

    /// <summary>
    /// Subscribers receive rank values straight from the replay subject.
    /// </summary>
    public IDisposable Subscribe(IObserver<RankInfo?> observer) => rank.Subscribe(observer);


    public IObservable<bool> IsBusy => isBusy;
    public TimePeriod CurrentTimePeriod
    {
        get => timePeriodChanged.Value;
        // Setting the value pushes it to TimePeriod subscribers, even when it equals the current
        // one.
        set => timePeriodChanged.OnNext(value);
    }

    public IObservable<TimePeriod> TimePeriod => timePeriodChanged;

    /// <summary>
    /// Has no effect; ranks change only on the timer loop.
    /// </summary>
    public void Fetch()
    {
            
    }
}
