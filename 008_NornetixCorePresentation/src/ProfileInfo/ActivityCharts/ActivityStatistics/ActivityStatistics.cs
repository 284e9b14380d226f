/*
 * Presents a user's activity rank. UserRankInfo fetches a RankInfo for the current tenant, user,
 * activity type and time period, and replays the latest result. Two view models subscribe to it:
 * one shows the previous-period rank, the other the last-three-years rank with a trend. Each view
 * model turns the RankInfo into string, bool, trend and percentage streams held in
 * BehaviorSubjects seeded with placeholder values, so a bound view shows "unranked", "0" and
 * hidden extra info until data arrives. Busy state flows from UserRankInfo into both view models,
 * and rank values appear only after Fetch has run.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Http.Resources;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts.ActivityStatistics
{
    public record ActivityStatisticsStyle
    {
        public static readonly ActivityStatisticsStyle Default = new ActivityStatisticsStyle();
        
        public LabelStyle Regular { get; set; } =
            new() { FontSize = FontSize.M, TextColor = ColorGuide.Black, };

        /// <summary>
        /// Computed from Regular on every read, so assigning a new Regular style also changes the
        /// bold variant.
        /// </summary>
        public LabelStyle Highlighted => Regular with { Weight = Weight.Bold };

        public Color Up { get; set; } = "#79c969".ToColor(); 
        public Color Down { get; set; } = "#DD5F5F".ToColor();
    }

    /// <summary>
    /// Shows the rank for the previous time period, with a title that follows the selected period
    /// of the shared UserRankInfo.
    /// </summary>
    public class PreviousPeriodActivityStatisticsViewModel : IActivityStatisticsRecordViewModel, ILoadable
    {
        private readonly BehaviorSubject<bool> isBusy = new(true);
        private readonly BehaviorSubject<string> title = new(string.Empty);
        private readonly BehaviorSubject<string> currentRank = new("unranked");
        /// <summary>
        /// Nothing in this class pushes a trend, so it keeps reporting the seeded None value.
        /// </summary>
        private readonly BehaviorSubject<IActivityStatisticsRecordViewModel.Trends> trend = new(IActivityStatisticsRecordViewModel.Trends.None);
        private readonly BehaviorSubject<string> totalRanks = new("0");
        private readonly BehaviorSubject<bool> isAdditionalInfoDisplayed = new(false);
        private readonly BehaviorSubject<Percentage> top = new(new Percentage(0f));

        public PreviousPeriodActivityStatisticsViewModel(IUserRankInfo userRankInfo, CompositeDisposable subscriptions, IMainThread mainThread)
        {
            // Rebuilds the title whenever the time period changes, while the activity type is read
            // from the fixed CurrentActivityType each time.
            userRankInfo
                .TimePeriod
                .Subscribe(timePeriod => title.OnNext($"Previous {timePeriod.ToLocalizedString()} {userRankInfo.CurrentActivityType.ToLocalizedString()} Rank:"))
                .InScopeOf(subscriptions);
            
            // UserRankInfo replays its last RankInfo, so subscribing after a fetch has completed
            // still delivers the most recent rank here.
            userRankInfo
                .OnMainThread(mainThread)
                .Subscribe(rank =>
                {
                    // A PreviousRank of zero or less counts as no rank, which shows "unranked" and
                    // hides the additional info on the next line but one.
                    currentRank.OnNext(rank.PreviousRank > 0 ? rank.PreviousRank.ToString() : "unranked");
                    totalRanks.OnNext(rank.TotalCountForPreviousRank.ToString());
                    isAdditionalInfoDisplayed.OnNext(rank.PreviousRank > 0);
                    top.OnNext(new Percentage(rank.PreviousRank, rank.TotalCountForPreviousRank));
                })
                .InScopeOf(subscriptions);
            
            userRankInfo.IsBusy.AssignTo(isBusy).InScopeOf(subscriptions);
        }

        public IObservable<string> Title => title;
        public IObservable<string> CurrentRank => currentRank;
        public IObservable<IActivityStatisticsRecordViewModel.Trends> Trend => trend;
        public IObservable<string> TotalRanks => totalRanks;
        public IObservable<bool> IsAdditionalInfoDisplayed => isAdditionalInfoDisplayed;
        /// <summary>
        /// AdditionalInfo is derived from this subject, so every new Percentage pushed here
        /// produces a new "(Top …)" string.
        /// </summary>
        public BehaviorSubject<Percentage> Top => top;

        /// <summary>
        /// Each read of this property builds a new Select chain over Top rather than a cached
        /// stream.
        /// </summary>
        public IObservable<string> AdditionalInfo =>
            Top.Select(x => "(Top " + x.ToPercentageFormattedString() + ")");

        public IObservable<bool> IsBusy => isBusy;
    }

    public class TotalActivityStatisticsViewModel : IActivityStatisticsRecordViewModel, ILoadable
    {
        private readonly BehaviorSubject<bool> isBusy = new(true);
        private readonly BehaviorSubject<string> title = new(string.Empty);
        private readonly BehaviorSubject<string> currentRank = new("unranked");
        private readonly BehaviorSubject<IActivityStatisticsRecordViewModel.Trends> trend = new(IActivityStatisticsRecordViewModel.Trends.None);
        private readonly BehaviorSubject<string> totalRanks = new("0");
        private readonly BehaviorSubject<bool> isAdditionalInfoDisplayed = new(false);
        private readonly BehaviorSubject<Percentage> top = new(new Percentage(0f));
        
        public TotalActivityStatisticsViewModel(IUserRankInfo userRankInfo, CompositeDisposable subscriptions, IMainThread mainThread)
        {
            // Set once at construction, because this title does not depend on the time period.
            title.OnNext($"Last 3 Years' {userRankInfo.CurrentActivityType.ToLocalizedString()} Rank:");
            
            userRankInfo
                .OnMainThread(mainThread)
                .Subscribe(rank =>
                {
                    currentRank.OnNext(rank.Rank > 0 ? rank.Rank.ToString() : "unranked");
                    
                    // A smaller rank number counts as better: previous 0 and rank 4 gives Up
                    // (newly ranked); previous 5 and rank 3 gives Up; previous 3 and rank 5 gives
                    // Down; previous 3 and rank 0 gives Down (dropped out); equal ranks, or
                    // neither ranked, give None.
                    if (rank.PreviousRank <= 0 && rank.Rank > 0)
                        trend.OnNext(IActivityStatisticsRecordViewModel.Trends.Up);
                    else if (rank.PreviousRank > 0 && (rank.PreviousRank > rank.Rank || rank.PreviousRank < rank.Rank))
                        trend.OnNext(rank.PreviousRank < rank.Rank || rank.Rank <= 0 ? IActivityStatisticsRecordViewModel.Trends.Down : IActivityStatisticsRecordViewModel.Trends.Up);
                    else
                        trend.OnNext(IActivityStatisticsRecordViewModel.Trends.None);

                    totalRanks.OnNext(rank.TotalRanksCount.ToString());
                    isAdditionalInfoDisplayed.OnNext(rank.Rank > 0);
                    top.OnNext(new Percentage(rank.Rank, rank.TotalRanksCount));
                })
                .InScopeOf(subscriptions);
            
            // Mirrors the source's busy flag; both sides start as true, so the view reads as
            // loading before the first fetch finishes.
            userRankInfo.IsBusy.AssignTo(isBusy).InScopeOf(subscriptions);
        }

        public IObservable<string> Title => title;
        public IObservable<string> CurrentRank => currentRank;
        public IObservable<IActivityStatisticsRecordViewModel.Trends> Trend => trend;
        public IObservable<string> TotalRanks => totalRanks;
        public IObservable<bool> IsAdditionalInfoDisplayed => isAdditionalInfoDisplayed;
        public BehaviorSubject<Percentage> Top => top;

        public IObservable<string> AdditionalInfo =>
            Top.Select(x => "(Top " + x.ToPercentageFormattedString() + ")");

        public IObservable<bool> IsBusy => isBusy;
    }

    public class UserRankInfo : IUserRankInfo, IObservable<RankInfo>, ILoadable
    {
        private readonly int userId;
        private readonly IActivityStatisticsResource resource;
        private readonly ITenantProvider tenantProvider;
        
        private readonly BehaviorSubject<bool> isBusy = new(true);
        /// <summary>
        /// Holds only the latest RankInfo and replays it to late subscribers, but emits nothing
        /// until Fetch pushes a value.
        /// </summary>
        private readonly ReplaySubject<RankInfo> rank = new(1);
        private readonly BehaviorSubject<TimePeriod> timePeriod = new(global::Nornetix.Core.Data.ActivityStatistics.TimePeriod.Quarter);

        public UserRankInfo(int userId, ActivityType activityType, IActivityStatisticsResource resource, ITenantProvider tenantProvider)
        {
            this.userId = userId;
            this.resource = resource;
            this.tenantProvider = tenantProvider;
            this.CurrentActivityType = activityType;
        }

        public IDisposable Subscribe(IObserver<RankInfo> observer) => rank.Subscribe(observer);

        public IObservable<bool> IsBusy => isBusy;
        /// <summary>
        /// Setting this only pushes the value to the TimePeriod stream; the new period is used by
        /// the next Fetch call.
        /// </summary>
        public TimePeriod CurrentTimePeriod { get => timePeriod.Value; set => timePeriod.OnNext(value); }
        public ActivityType CurrentActivityType { get; }
        public IObservable<TimePeriod> TimePeriod => timePeriod;
        
        /// <summary>
        /// Reads the tenant id, user id, activity type and current period when the call runs,
        /// reports progress through isBusy, and then publishes the result to every rank subscriber.
        /// </summary>
        public async void Fetch()
        {
            await IAsyncMethod
                .Create(async (ct) => await resource.GetRankAsync(tenantProvider.Current.Id, userId, CurrentActivityType, CurrentTimePeriod, ct))
                .As<IAsyncMethod<RankInfo>>(out var getRankInfo)
                .Log(nameof(IActivityStatisticsResource.GetRankAsync))
                .FailSafe()
                .ShowLoader(isBusy)
                .InvokeAsync();

            // Runs after the awaited pipeline completes, passing getRankInfo's Result, which the
            // As call captured, to subscribers.
            rank.OnNext(getRankInfo.Result);
        }
    }
}
