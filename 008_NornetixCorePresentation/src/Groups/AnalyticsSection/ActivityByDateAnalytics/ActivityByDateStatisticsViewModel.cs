/*
 * Loads the daily activity reports a group supports when the screen starts, builds one view model
 * for each supported report and offers them in a select menu. Initialize stores the group id from
 * the link and passes it to the pass title. Both the report query and the factory read that id
 * when Started emits, so Initialize must run first for the reports to target the right group.
 * Choosing a menu value calls that report's Fetch.
 */
using System.Reactive;
using System.Reactive.Linq;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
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
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Dimension = Nornetix.Core.Presentation.ProfileInfo.ActivityCharts.Dimension;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;

public class ActivityByDateStatisticsViewModel : ReactiveViewModel, IHasInitializer<ObjectLink>, ITitleProvider, ITrackable
{
    private readonly PassTitleFromApiViewModel passTitle;
    /// <summary>
    /// Backs Reports and is cleared and refilled each time Started emits, so a second start
    /// replaces the earlier report view models instead of appending to them.
    /// </summary>
    private readonly EditableCollection<IDailyActivityReportViewModel> reports;
    /// <summary>
    /// Set by Initialize. Factory reads this field when it is called, not when the constructor
    /// runs.
    /// </summary>
    private int groupId;

    public ActivityByDateStatisticsViewModel(IApiService api, ITenantProvider tenant)
    {
        reports = new EditableCollection<IDailyActivityReportViewModel>();
        // The summary type becomes a composite of a units dimension and a time dimension. Every
        // other type maps to a plain single report.
        IDailyActivityReportViewModel Factory(DailyActivityReportType type)
        {
            if (type == DailyActivityReportType.AverageActivitySummary)
            {
                return new MultiDimensionalDailyActivityReportViewModel(
                    DailyActivityReportType.AverageActivitySummary,
                    Subscriptions,
                    new DimensionalDailyActivityReportViewModel(
                        Dimension.Units,
                        new DailyActivityReportViewModel(groupId, DailyActivityReportType.AverageActivitySummary, api, tenant, Subscriptions)),
                    new DimensionalDailyActivityReportViewModel(
                        Dimension.Time,
                        new DailyActivityTimeReportViewModel(groupId, 15, 45, api, tenant, Subscriptions)));
            }

            return new DailyActivityReportViewModel(groupId, type, api, tenant, Subscriptions);
        }

        passTitle = new PassTitleFromApiViewModel(api, tenant);
        DataSource<IDailyActivityReportViewModel> menuDataSource;
        Menu = new SelectFieldViewModel<IDailyActivityReportViewModel>(
            x => x.Items.FirstOrDefault(a => a.ReportType == DailyActivityReportType.AverageActivitySummary) ?? x.Items.FirstOrDefault())
        {
            DataSource = new DataSource<IDailyActivityReportViewModel>(null, Array.Empty<IDailyActivityReportViewModel>()) { IsLoading = true }
                .As(out menuDataSource)
        };
        Started.Subscribe(_ => IAsyncMethod.Create(async ct =>
        {
            var reportTypes = await new GetDailyActivityReports(api)
            {
                Capability = DailyActivityReportCapability.ActivityByDate,
                GroupId = groupId
            }.Invoke(ct);

            reports.Clear();
            // This fixed array decides both which report types the screen can show and their menu
            // order, and any type the server returns that is not listed here is dropped. For
            // example, if the server returns ByPass and Summary, the menu lists Summary and then
            // ByPass.
            new[]
                {
                    DailyActivityReportType.AverageActivitySummary,
                    DailyActivityReportType.AverageActivityTimeValue,
                    DailyActivityReportType.AverageActivityByUser,
                    DailyActivityReportType.AverageActivityByUserGroupLevel,
                    DailyActivityReportType.AverageActivityByPass,
                    DailyActivityReportType.AverageActivityByDay
                }.Where(supportedReport => reportTypes.Contains(supportedReport))
                .Select(Factory)
                .ToList()
                .ForEach(x => reports.Add(x));
            // The menu offers the supported reports; its default is then the summary.
            menuDataSource.Items = reports.ToArray();
            menuDataSource.IsLoading = false;
        }).HandleUnauthorized(false).FailSafe().InvokeAsync()).InScopeOf(Subscriptions);

        // Null values are skipped, so an empty report list never calls Fetch. Each non-null
        // selection fetches that report.
        Menu.Value.Where(v => v != null).Subscribe(v => v.Fetch()).InScopeOf(Subscriptions);
    }

    public string Title => "Activity By Date";

    public PassTitleFromApiViewModel PassTitle => passTitle;

    public SelectFieldViewModel<IDailyActivityReportViewModel> Menu { get; }

    public IReactiveEnumerable<IDailyActivityReportViewModel> Reports => reports;

    public void Initialize(ObjectLink parameters)
    {
        // Converts the link's Id to the group id, passing 0 as the second argument, and then
        // points the pass title at the same id.
        groupId = new IntFromString(parameters.Id, 0).Int;
        passTitle.Set(groupId);
    }

    /// <summary>
    /// Untyped entry point. Any argument that is not an ObjectLink makes the cast throw
    /// InvalidCastException.
    /// </summary>
    public void Initialize(object parameters) => Initialize((ObjectLink)parameters);

    public Screen GetScreenInfo() => new(Nornetix.Core.Infrastructure.Resources.Analytics.PassAnalyzeActivityByDate);
}
