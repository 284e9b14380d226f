/*
 * Loads the Symera report for a group and fans it out to the category panels, the average
 * completion, the aggregated time progress and the remaining-time view model. Changes to either
 * selector and becoming active both lead to TryLoad. TryLoad fetches only while the view model is
 * active and marked as needing a reload, and it clears that mark only after a load succeeds.
 * Initialize must run before any load, because both the fetch and its log message read groupLink.
 * Changed fires after each successful load.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting.Data.Primitives;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics
{
    public class SymeraAIStatisticsViewModel : ReactiveViewModel, ILoadable, IReloadable, IHasInitializer<ObjectLink>, ITitleProvider, IChangeable, INotifyChange<Unit>
    {
        private readonly ITenantProvider tenant;
        private readonly IApiService api;
        private readonly SelectFieldViewModel<Localizable<int>> reportFor;
        private readonly SelectFieldViewModel<Localizable<TimePeriod>> periods;
        /// <summary>
        /// Starts true so a view shows the loading state before the first load has run.
        /// </summary>
        private readonly BehaviorSubject<bool> isBusy = new(true);
        private readonly BehaviorSubject<bool> failed = new(false);
        private readonly AvailablePassCategoryDetails categories;
        private readonly ReplaySubject<Percentage?> averageCompletion = new (1);
        private readonly ReplaySubject<TimeProgress> aggregatedTimeProgress = new (1);
        private readonly RemainingTimeViewModel remainingTime;
        private ObjectLink groupLink = null!;
        /// <summary>
        /// Starts true so the first activation triggers a fetch.
        /// </summary>
        private bool needsReload = true;
        private SymeraReport item = null!;
        private readonly Cache<(int ResidentId, TimePeriod TimePeriod), SymeraReport> requestWithCaching;
        private readonly Subject<Unit> changed = new();

        public SymeraAIStatisticsViewModel(ITenantProvider tenant, IApiService api, IDateTime now, IBackgroundNotification backgroundNotification,
            IMainThread mainThread, INavigationService navigation, SelectFieldViewModel<Localizable<int>> reportFor, SelectFieldViewModel<Localizable<TimePeriod>> periods)
        {
            this.tenant = tenant;
            this.api = api;
            this.reportFor = reportFor;
            this.periods = periods;
            // The fetch uses the current tenant id and the group id converted by IntFromString
            // from groupLink.Id. The comparer treats two AllTime keys as equal only for the same
            // resident; any other pair is equal whenever the periods match. For example, (5,
            // AllTime) and (7, AllTime) differ, while (5, P) and (7, P) match for a non-AllTime P.
            requestWithCaching = new Cache<(int ResidentId, TimePeriod TimePeriod), SymeraReport>((x, ct) => api.PassAnalytics.GetSymeraReport(tenant.Current.Id, new IntFromString(groupLink.Id, 0).Int, x.ResidentId, x.TimePeriod, ct),
                (x, y) => x.TimePeriod == TimePeriod.AllTime && y.TimePeriod == TimePeriod.AllTime ? x.ResidentId == y.ResidentId : x.TimePeriod == y.TimePeriod);
            remainingTime = new RemainingTimeViewModel(now, backgroundNotification, mainThread, Started, Subscriptions);
            categories = new AvailablePassCategoryDetails(navigation);

            // Undefined values are filtered out, and DistinctUntilChanged drops consecutive
            // repeats. The flag is set before TryLoad, so if the view model is inactive the load
            // waits for the next activation.
            reportFor.Value.Where(v => !v.Equals(Localizable<int>.Undefined)).DistinctUntilChanged().Subscribe(_ =>
            {
                needsReload = true;
                TryLoad();
            }).InScopeOf(Subscriptions);

            periods.Value.Where(v => !v.Equals(Localizable<TimePeriod>.Undefined)).DistinctUntilChanged().Subscribe(_ =>
            {
                needsReload = true;
                TryLoad();
            }).InScopeOf(Subscriptions);

            // Activation alone does not set needsReload, so coming back without a selector change
            // does not fetch again.
            this.ObserveProperty(x => x.IsActive).Where(x => x).Subscribe(_ => TryLoad()).InScopeOf(Subscriptions);

            SendToAll = new TextButtonViewModelV2("Send to All", () =>
            {
                if (item != null)
                {
                    navigation.Present<SendMessageDialogViewModel>(new SendMessageDialogViewModel.Parameters()
                    {
                        UserIds = item.Details.SelectMany(x => x.Value).Select(x => x.ResidentId).Distinct().ToArray()
                    });
                }
            });
        }

        public void Initialize(ObjectLink parameters)
        {
            groupLink = parameters;
        }

        /// <summary>
        /// Any argument that is not an ObjectLink throws InvalidCastException at the cast.
        /// </summary>
        public void Initialize(object parameters)
        {
            Initialize((ObjectLink)parameters);
        }

        public IObservable<bool> IsBusy => isBusy;

        public IEnumerable<PassCategoryDetailsViewModel> Categories => categories;

        public IObservable<Percentage?> AverageCompletion => averageCompletion;

        public IObservable<bool> Failed => failed;

        public RemainingTimeViewModel RemainingTime => remainingTime;

        public IObservable<TimeProgress> AggregatedTimeProgress => aggregatedTimeProgress;

        public ITextButtonViewModelV2 SendToAll { get; }
        public string Title => "Symera AI report";

        /// <summary>
        /// This does not set needsReload, so after a successful load it does nothing until a
        /// selector changes.
        /// </summary>
        public void Reload()
        {
            TryLoad();
        }

        private void TryLoad()
        {
            if (!IsActive)
            {
                return;
            }

            if (!needsReload)
            {
                return;
            }

            // needsReload is cleared only at the end of the body. If any step throws, the flag
            // stays true and the next trigger tries again. The loader pipeline drives isBusy
            // through ShowLoader and failed through ShowError.
            IAsyncMethod.Create(async () =>
            {
                // The cache key comes from the selectors' current values. CancellationToken.None
                // means the request is never cancelled from here.
                item = await requestWithCaching.Execute((reportFor.CurrentValue.Value, periods.CurrentValue.Value), CancellationToken.None);
                remainingTime.TimeZone = item.UserTimezone;
                categories.Set(item.Details);
                averageCompletion.OnNext(new AverageCompletion(item).Value);
                // Completed and total times are summed separately over the resident lists of every
                // category, then formatted by TimeProgress.
                aggregatedTimeProgress.OnNext(new TimeProgress(new SumTime(item.Details.SelectMany(x => x.Value).Select(x => x.TimeCompleted)).Value,
                    new SumTime(item.Details.SelectMany(x => x.Value).Select(x => x.TimeTotal)).Value));
                // Fires after all outputs are updated, so listeners read the new data.
                changed.OnNext();

                needsReload = false;
            })
            .Log($"Loading data for {groupLink.Id} and {reportFor.CurrentValue}").ShowLoader(isBusy).ShowError(failed)
            .FailSafe().WithLogging().InvokeAsync();
        }

        public IObservable<Unit> Changed => changed;
    }
}
