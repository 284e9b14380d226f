/*
 * Drives a screen of per-resident activity reports for one group, switched through a menu.
 * Initialize stores the group id and sets the pass title, and each of the seven report view models
 * reads that id through a closure, so they see it even though they are built before it is set.
 * When the base class's Started stream emits, Load asks the API which report types this tenant and
 * group offer, keeps the ones this screen can show in the order of Reports, and fills the menu.
 * Choosing a menu item fetches the matching report. Load reports its busy and failure state
 * through the isBusy and failed subjects.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics.Reports.SelfMasteryAndTime;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GalaSoft.MvvmLight.Command;
using static Nornetix.Core.Infrastructure.Resources.Analytics;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;

public class
    ActivityByResidentStatisticsViewModel : ReactiveViewModel, IHasInitializer<ObjectLink>, IReloadable, ITitleProvider,
        ITrackable
{
    private readonly IApiService api;
    private readonly ITenantProvider tenant;

    /// <summary>
    /// Starts false; ShowError in Load pushes the load's failure state here, and the view reads it
    /// through Failed.
    /// </summary>
    private readonly BehaviorSubject<bool> failed = new BehaviorSubject<bool>(false);
    /// <summary>
    /// Stays 0 until Initialize runs; the report closures read it each time they are evaluated, not
    /// once at construction.
    /// </summary>
    private int groupId;

    /// <summary>
    /// Starts true, so the view counts as busy before the first load has run; ShowLoader in Load
    /// updates it after that.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new BehaviorSubject<bool>(true);
    private readonly PassTitleFromApiViewModel passTitle;
    private readonly DataSource<Localizable<ActivityByResidentReportType>> menuDataSource;

    public ActivityByResidentStatisticsViewModel(IApiService api, ITenantProvider tenant, IDateTime now,
        INavigationService navigation)
    {
        this.api = api;
        this.tenant = tenant;
        passTitle = new PassTitleFromApiViewModel(api, tenant);

        // Each Reference wraps a lambda over the groupId field, so a later Initialize call is
        // picked up by every report.
        SelfMasteryReport = new SelfMasteryReportViewModel(new Reference<int>(() => groupId), api, tenant,
            Subscriptions, now, navigation);
        CombinedReport = new CombinedReportViewModel(new Reference<int>(() => groupId), api, tenant, Subscriptions);
        KnowledgeReport = new KnowledgeReportViewModel(new Reference<int>(() => groupId), api, tenant, Subscriptions,
            navigation);
        PatientCareActivityReport =
            new PatientCareActivityReportViewModel(new Reference<int>(() => groupId), api, tenant, Subscriptions,
                navigation);
        EvalMasterReport =
            new EvalMasterReportViewModel(new Reference<int>(() => groupId), api, tenant, Subscriptions, navigation);
        NotificationsReport = new NotificationsReportViewModel(new Reference<int>(() => groupId), api, tenant, Subscriptions);
        TimeReport = new TimeReportViewModel(new Reference<int>(() => groupId), api, tenant, Subscriptions, now,
            navigation);
        // The default selector picks the SelfMastery item only if the loaded items contain it, and
        // otherwise yields null. The data source starts empty with IsLoading set to true, which
        // Load treats as "menu not loaded yet".
        Menu = new SelectFieldViewModel<Localizable<ActivityByResidentReportType>>(
            source => source.Items.FirstOrDefault(x => x.Value == ActivityByResidentReportType.SelfMastery))
        {
            DataSource = new DataSource<Localizable<ActivityByResidentReportType>>(
                null,
                Array.Empty<Localizable<ActivityByResidentReportType>>())
            {
                IsLoading = true
            }.As(out menuDataSource)
        };

        Started.Subscribe(_ => Load())
            .InScopeOf(Subscriptions);

        // Null selections are dropped. First cannot miss here, because every menu item is built
        // from a ReportType taken from Reports.
        Menu.Value
            .Where(x => x != null)
            .Select(x => x!.Value)
            .Subscribe(reportType => Reports.First(x => x.ReportType == reportType).Fetch())
            .InScopeOf(Subscriptions);
    }

    public string Title => "Activity By Residents";
    public PassTitleFromApiViewModel PassTitle => passTitle;

    public SelfMasteryReportViewModel SelfMasteryReport { get; }
    public CombinedReportViewModel CombinedReport { get; }
    public KnowledgeReportViewModel KnowledgeReport { get; }
    public PatientCareActivityReportViewModel PatientCareActivityReport { get; }
    public EvalMasterReportViewModel EvalMasterReport { get; }
    public NotificationsReportViewModel NotificationsReport { get; }
    public TimeReportViewModel TimeReport { get; }
    
    /// <summary>
    /// This order sets the menu order, since Load filters this sequence and does not sort it.
    /// Combined comes first even though the default selection is SelfMastery.
    /// </summary>
    public IEnumerable<IReportViewModel> Reports
    {
        get
        {
            yield return CombinedReport;
            yield return SelfMasteryReport;
            yield return KnowledgeReport;
            yield return PatientCareActivityReport;
            yield return EvalMasterReport;
            yield return NotificationsReport;
            yield return TimeReport;
        }
    }

    public SelectFieldViewModel<Localizable<ActivityByResidentReportType>> Menu { get; }

    private void Load()
    {
        IAsyncMethod.Create(async () =>
            {
                // Acts as a run-once guard. After a successful load, Reload and later Started
                // events return here without work. A failed load leaves IsLoading true, so a retry
                // fetches again.
                if (!menuDataSource.IsLoading) return;
                
                var supportedMenuItems = Reports
                    .Select(x => x.ReportType)
                    .ToArray();

                // Example: supported [Combined, SelfMastery, Knowledge, …, Time] and the API
                // returns [Time, SelfMastery], so the menu becomes [SelfMastery, Time].
                var availableMenuItems = await api.PassAnalytics.GetActivityByResidentReportTypes(tenant.Current.Id, groupId, CancellationToken.None);
                menuDataSource.Items = supportedMenuItems
                    .Where(item => availableMenuItems.Contains(item))
                    .Select(x => new Localizable<ActivityByResidentReportType>(x, new ReportName(x).ToString()))
                    .ToArray();
                // Cleared only after Items is assigned, so an exception earlier leaves the guard
                // open for Reload.
                menuDataSource.IsLoading = false;
            })
            .Log($"Loading data for {groupId}")
            .HandleUnauthorized()
            .ShowLoader(isBusy)
            .ShowError(failed)
            .FailSafe()
            .WithLogging()
            .InvokeAsync();
    }

    public void Initialize(ObjectLink parameters)
    {
        // Load reads groupId for its API call, so this has to run before Started triggers Load;
        // otherwise the request goes out with 0.
        groupId = new IntFromString(parameters.Id).Int;
        passTitle.Set(groupId);
    }

    public void Initialize(object parameters)
    {
        // Any argument that is not an ObjectLink throws InvalidCastException from this cast.
        Initialize((ObjectLink)parameters);
    }

    public IObservable<bool> Failed => failed;

    /// <summary>
    /// Menu items are not refetched once loaded, because Load returns early after the first
    /// success.
    /// </summary>
    public void Reload()
    {
        Load();
    }

    public IObservable<bool> IsBusy => isBusy;

    public Screen GetScreenInfo() => new Screen(PassAnalyzeActivityByResidents);
}
