/*
 * Loads a group's daily reading report for the audience and time period chosen in two pickers,
 * then passes it to the cards and questions gauges, the per-category details, the remaining-time
 * display and two action buttons. A picker change marks the data stale and asks for a load, but a
 * load only proceeds while the view is active, so changes made while inactive are fetched on the
 * next activation. Requests go through a cache keyed by the selection. Initialize must supply the
 * group link before the first load, because both the request and its log message read it.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using IDateTime = Nornetix.CrossCutting.Data.Primitives.IDateTime;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class DailyGoalsStatisticsViewModel : ReactiveViewModel, ILoadable, IReloadable, IChangeable, INotifyChange<Unit>, IHasInitializer<ObjectLink>, ITitleProvider
{
    private readonly SelectFieldViewModel<Localizable<int>> reportFor;
    private readonly SelectFieldViewModel<Localizable<TimePeriod>> periods;
    private readonly AvailablePassCategoryDetails categories;
    /// <summary>
    /// Null until Initialize runs; it is read when a load starts and by the View charts button.
    /// </summary>
    private ObjectLink groupLink = null!;
    private DailyReadingReport? item;
    /// <summary>
    /// Starts true so the view shows as busy before the first load has begun.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new(true);
    private readonly BehaviorSubject<bool> failed = new(false);
    private readonly Cache<(int, TimePeriod), DailyReadingReport> requestWithCaching;
    private readonly Subject<Unit> changed = new();
    /// <summary>
    /// Starts true so the first activation loads. It is cleared only at the end of a load body that
    /// ran to completion, so a failed load is tried again on the next attempt.
    /// </summary>
    private bool needsReload = true;

    public DailyGoalsStatisticsViewModel(
        ITenantProvider tenant,
        IApiService api,
        IBackgroundNotification backgroundNotification, 
        IDateTime now,
        IMainThread mainThread,
        INavigationService navigation,
        SelectFieldViewModel<Localizable<int>> reportFor, 
        SelectFieldViewModel<Localizable<TimePeriod>> periods)
    {
        this.reportFor = reportFor;
        this.periods = periods;
        // Cache keyed by (audience, period). For two all-time keys only the audience must match,
        // otherwise both the audience and the period must match.
        requestWithCaching = new Cache<(int, TimePeriod), DailyReadingReport>(
            (x, ct) => api.PassAnalytics.GetDailyReadingReport(
                tenant.Current.Id,
                new IntFromString(groupLink.Id).Int,
                x.Item1,
                x.Item2,
                ct),
            (x, y) => x.Item2 == TimePeriod.AllTime && y.Item2 == TimePeriod.AllTime
                ? x.Item1 == y.Item1
                : x.Item1 == y.Item1 && x.Item2 == y.Item2);
        categories = new AvailablePassCategoryDetails(navigation, Subscriptions);
        RemainingTime = new RemainingTimeViewModel(now, backgroundNotification, mainThread, Started, Scope);
        Cards = DoubleProgressViewModel.Cards(Subscriptions);
        QuestionsAndArticles = DoubleProgressViewModel.QuestionsAndArticles(Subscriptions);
        // Defaults to the All filter; the factory throws if the data source lacks that item.
        DetailsFilter = new SelectFieldViewModel<Localizable<ActivityFilter>>(_ => _.Items.First(i => i.Value == ActivityFilter.All))
        {
            DataSource = new ResidentsFilterDataSource(),
        };

        // Undefined selections are ignored and repeated values are filtered out, so only a real
        // change of audience marks the report stale.
        reportFor.Value.Where(x => x != Localizable<int>.Undefined).DistinctUntilChanged().Subscribe(report =>
        {
            needsReload = true;
            TryLoad();
        }).InScopeOf(Subscriptions);

        periods.Value.Where(x => x != Localizable<TimePeriod>.Undefined).DistinctUntilChanged().Subscribe(report =>
        {
            needsReload = true;
            TryLoad();
        }).InScopeOf(Subscriptions);

        // Filter changes only re-filter the categories already loaded and raise Changed; they
        // never fetch again. Values that arrive while inactive are dropped before
        // DistinctUntilChanged, so the comparison is against the last value seen while active.
        DetailsFilter.Value
            .Where(_ => IsActive)
            .DistinctUntilChanged()
            .Subscribe(filter =>
            {
                categories.SetFilter(filter.Value);
                changed.OnNext();
            }).InScopeOf(Subscriptions);
            
        // Runs on each activation. The needsReload guard keeps a return to the view from fetching
        // again when neither picker changed.
        this.ObserveProperty(x => x.IsActive)
            .Where(x => x)
            .Subscribe(_ => TryLoad())
            .InScopeOf(Subscriptions);

        SendToAll = new TextButtonViewModelV2("Send to All", () =>
        {
            if (item != null)
            {
                // Flattens the residents of every detail group and drops repeated ids, so a
                // resident listed in several groups is addressed once. Nothing happens until a
                // report has loaded.
                navigation.Present<SendMessageDialogViewModel>(
                    new SendMessageDialogViewModel.Parameters
                    {
                        UserIds = item.Details.SelectMany(x => x.Value).Select(x => x.ResidentId).Distinct().ToArray(),
                    });
            }
        });

        ViewCharts = new TextButtonViewModelV2("View charts", () =>
        {
            if (item != null)
            {
                navigation.Push<DailyGoalsChartsViewModel>(
                    new DailyGoalsChartsViewModel.Parameters
                    {
                        PassGroupId = new IntFromString(groupLink.Id).Int,
                        PassName = item.GroupName,
                        PassUrl = item.GroupLogo,
                    });
            }
        });
    }

    public DoubleProgressViewModel Cards { get; }

    public DoubleProgressViewModel QuestionsAndArticles { get; }

    public void Initialize(ObjectLink parameters)
    {
        groupLink = parameters;
    }

    public void Initialize(object parameters)
    {
        Initialize((ObjectLink)parameters);
    }

    public IObservable<bool> IsBusy => isBusy;
    
    public IObservable<Unit> Changed => changed;

    public IEnumerable<PassCategoryDetailsViewModel> Categories => categories;

    public SelectFieldViewModel<Localizable<ActivityFilter>> DetailsFilter { get; }

    public IObservable<bool> Failed => failed;
    public ITextButtonViewModelV2 SendToAll { get; }

    public string Title => "Daily Progress report";

    public ITextButtonViewModelV2 ViewCharts { get; }

    public RemainingTimeViewModel RemainingTime { get; }

    /// <summary>
    /// Goes through the same guards as activation, so after a completed load it does nothing until
    /// a picker changes.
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

        IAsyncMethod
            .Create(
                async ct =>
                {
                    // The cache key is read from the pickers' current values when the body runs,
                    // so the latest selection is the one fetched.
                    item = await requestWithCaching.Execute((reportFor.CurrentValue.Value, periods.CurrentValue.Value), ct);

                    RemainingTime.TimeZone = item.UserTimezone;
                    
                    // Both gauges aggregate over every resident in every detail group, which gives
                    // group-wide figures.
                    Cards.Set(
                        item.Details
                            .SelectMany(x => x.Value)
                            .Select(x => x.Cards));

                    QuestionsAndArticles.Set(
                        item.Details
                            .SelectMany(x => x.Value)
                            .Select(x => x.QuestionsAndArticles));

                    categories.Set(item.Details);
                    changed.OnNext();
                    needsReload = false;
                })
            .Log($"Loading data for {groupLink.Id} and {reportFor.CurrentValue.ToLocalizedString()}")
            .HandleUnauthorized()
            .ShowLoader(isBusy)
            .ShowError(failed)
            .FailSafe()
            .WithLogging()
            .InvokeAsync();
    }
}
