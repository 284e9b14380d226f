/*
 * Loads the individual pass reports for one group and exposes them as a list of residents the user
 * can pick from. Initialize has to store the group link before the screen starts, because each
 * Started event calls Reload and the fetch reads groupId. One fetch fills a shared data source
 * that both the Reports select field and the searchable ResidentSelector read, and it sets the
 * pass title from the same response. Selecting a non-null report starts its activity chart. Fetch
 * progress and failures flow into the state subject exposed as State.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Adapters.InMemoryAdapters;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.InMemoryAdapters;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Comments.Threads.StateModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.Http;
using Resources = Nornetix.Core.Infrastructure.Resources;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.IndividualReportAnalytics;

public class IndividualReportsViewModel :
    ReactiveViewModel, IWithState, IHasInitializer<ObjectLink>, ITrackable, ITitleProvider
{
    private readonly IAsyncMethod fetch;
    private ObjectLink groupId;
    /// <summary>
    /// Starts as Running, so observers see a loading state before the first fetch reports anything.
    /// </summary>
    private readonly BehaviorSubject<ExecutionState> state = new(new Running());

    public IndividualReportsViewModel(INavigationService navigation, IMainThread mainThread, ITenantProvider tenant,
        IApiService api)
    {
        // Starts empty with IsLoading set, and the fetch later replaces Items and clears the flag;
        // Reports and ResidentSelector both read this one instance.
        DataSource<IndividualReportViewModel> dataSource =
            new(null, Array.Empty<IndividualReportViewModel>()) { IsLoading = true };

        // Yields the first loaded report, or the data source's Undefined value when there are no
        // items.
        Reports = new(d =>
                d.Items.FirstOrDefault() ?? d.Undefined)
        {
            DataSource = dataSource
        };

        // As(out) keeps the concrete instance so the fetch can call Set, while the property
        // exposes only the interface.
        PassTitle = new PassTitleViewModel().As(out PassTitleViewModel passTitle);

        // Search matches by substring of the resident's name, and each hit becomes a "User" entry
        // titled "name (category)", for example "Ann (X)" for resident Ann in category X.
        ResidentSelector = new SelectorViewModel<IndividualReportViewModel>(Reports,
            new InMemorySearchAdapter<IndividualReportViewModel>(dataSource,
                new ContainsSubstringOfProperty<IndividualReportViewModel>(x => x.ResidentInfo.Name),
            r => new()
            {
                Type = "User",
                IconUrl = r.ResidentInfo.Avatar,
                Id = r.Id.ToString(),
                Title = $"{r.ResidentInfo.Name} ({r.Category})"
            }),
            Subscriptions);

        // The group id arrives as a string and is parsed to an int for the call. Log, ShowState,
        // HandleUnauthorized and FailSafe wrap the body, and the result is kept in fetch for
        // Reload.
        IAsyncMethod.Create(async ct =>
            {
                IndividualReports reports = await api.PassAnalytics.GetIndividualReports(tenant.Current.Id,
                    new IntFromString(groupId.Id).Int,
                    ct
                );

                passTitle.Set(reports);

                // Each resident's view model shares this view model's Subscriptions, which ties
                // the chart subscriptions to this screen. Items is assigned before IsLoading is
                // cleared.
                dataSource.Items = reports.Residents.Select(x =>
                    new IndividualReportViewModel(x, navigation, Subscriptions, mainThread, tenant, api)).ToArray();
                dataSource.IsLoading = false;
            }
        ).Log(() => "Fetch individual report for " + groupId?.Id).ShowState(state).HandleUnauthorized()
            .FailSafe().As(out fetch);

        // Refetches on every Started emission, not only the first.
        Started.Subscribe(_ => Reload());

        // WhereNotNull skips empty selections, so only a real report's chart is started.
        Reports.Value.WhereNotNull()
            .Subscribe(x => x.Chart.Start()).InScopeOf(Subscriptions);
    }

    public IPassTitleViewModel PassTitle { get; }
    public string Subtitle => "Milestone Progress";

    public SelectFieldViewModel<IndividualReportViewModel> Reports { get; }

    public SelectorViewModel<IndividualReportViewModel> ResidentSelector { get; }

    public IObservable<ExecutionState> State => state;

    /// <summary>
    /// Entry point for Started and outside callers. It awaits the wrapped fetch, so logging, state
    /// and failure handling all apply.
    /// </summary>
    public async void Reload()
    {
        await fetch.InvokeAsync();
    }

    public void Initialize(ObjectLink parameters)
    {
        groupId = parameters;
    }

    /// <summary>
    /// Untyped overload; an argument that is not an ObjectLink throws InvalidCastException from the
    /// cast.
    /// </summary>
    public void Initialize(object parameters)
    {
        Initialize((ObjectLink)parameters);
    }

    public Screen GetScreenInfo()
    {
        return new(Resources.Analytics.PassAnalyzeIndividualReports);
    }

    public string Title => "Individual Report";
}

/// <summary>
/// One resident's row. Equality uses only the resident id, so the previous and next buttons can
/// find a selected report in Items by Equals.
/// </summary>
public class IndividualReportViewModel
{
    private readonly int id;

    public IndividualReportViewModel(IndividualReportResidentInfo info, INavigationService navigationService,
        CompositeDisposable subscriptions, IMainThread mainThread, ITenantProvider tenant, IApiService api)
    {
        id = info.ResidentId;
        Category = info.Category;
        ResidentInfo = new ResidentInfoViewModel(info, navigationService);

        // Pass-activity chart for this resident id, sharing the parent's subscriptions; it is
        // started only when this report becomes selected.
        Chart = new ActivityChartViewModel(id, ActivityType.Pass, subscriptions, api.ActivityStatistics, mainThread,
            tenant);
    }

    public int Id => id;
    public PassCategory Category { get; }
    public ActivityChartViewModel Chart { get; }
    public ResidentInfoViewModel ResidentInfo { get; }

    #region Equality

    protected bool Equals(IndividualReportViewModel other)
    {
        return id == other.id;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The GetType check means a subclass instance never equals a base instance, even when both
        // have the same id.
        return obj.GetType() == GetType() && Equals((IndividualReportViewModel)obj);
    }

    public override int GetHashCode()
    {
        // Hashes by id alone, matching Equals.
        return id;
    }

    #endregion
}
