/*
 * Checks the group analytics view models against the HTTP responder that the constructor puts on
 * the shared AppHost. That responder answers sign-in, the user lookup and four report paths, and
 * it writes every request that carries a query string into _asked. The constructor then signs in,
 * so each test starts with a session. Each test builds a report with tenant 5 and the host's
 * IApiService, subscribes to its chart's Info, drives Fetch, paging or the pickers, and compares
 * _asked with the expected URLs. Dispose ends the subscriptions held in _scope before signing out.
 */
using System.Reactive.Disposables;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting.Data.Primitives;
using Xunit;
using DateReportName = Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics.ReportName;

namespace Nornetix.Tests;

/// <summary>
/// The group reports of 008's analytics screens against a server on 127.0.0.1: which period each
/// report asks for, which of the server's rows its chart draws, and the report titles.
/// </summary>
[Collection("App")]
public class GroupReportTests : IDisposable
{
    /// <summary>
    /// Column descriptions shared by both chart payloads. Each row holds its period label and then
    /// one value and tooltip per column, so ["1",1,"a",0,"b"] gives Learn 1 with tooltip a and
    /// Reinforce 0 with tooltip b.
    /// </summary>
    private const string Columns =
        """[{"Name":"Learn","Color":"#f00","Type":"number"},{"Name":"Reinforce","Color":"#0f0","Type":"number"}]""";

    private readonly AppHost _host;
    /// <summary>
    /// The responder appends to this list under a lock because requests may be answered on threads
    /// other than the test's. Tests compare the list as the exact sequence of report URLs.
    /// </summary>
    private readonly List<string> _asked = new List<string>();
    /// <summary>
    /// Handed to every report view model, so their subscriptions end in Dispose rather than
    /// outliving the test.
    /// </summary>
    private readonly CompositeDisposable _scope = new CompositeDisposable();

    public GroupReportTests(AppHost host)
    {
        _host = host;
        // Replaces the host's responder for this class. Paths are tested in order, and anything
        // unmatched gets 404 with an empty body.
        _host.Respond = (request, body) =>
        {
            var path = request.Url.AbsolutePath;
            if (path == "/token") return (200, "{\"access_token\":\"a1\",\"refresh_token\":\"r1\",\"user_id\":\"u7\"}");
            if (path == "/2/api/users/u7") return (200, "{\"Id\":\"u7\",\"FirstName\":\"Ann\"}");
            // Reports' requests; the pass title's own request is left out.
            if (request.Url.Query != "") lock (_asked) _asked.Add(request.Url.PathAndQuery);
            // Three pages with page 0 first. The time report treats page 0 as the newest, and Prev
            // walks towards the higher-numbered pages.
            return path.EndsWith("/activity_by_date/time")
                ? (200, $$"""{"Description":{{Columns}},"Pages":[[["Mar 3",1,"a",2,"b"]],[["Feb 24",3,"c",4,"d"]],[["Feb 17",5,"e",6,"f"]]]}""")
                : path.EndsWith("/v2/activity_by_date")
                ? (200, $$"""
                    {"Description":{{Columns}},"DataFirstDecade":[["1",1,"a",0,"b"]],"DataSecondDecade":[["11",2,"a",0,"b"]],
                     "DataThirdDecade":[["21",3,"a",0,"b"]],"DataTheeMonthWeekly":[["W1",4,"a",0,"b"]]}
                    """)
                : path.EndsWith("/v2/daily_goals") || path.EndsWith("/v2/symera")
                ? (200, """{"GroupName":"Surgery","Details":{}}""")
                : (404, "");
        };
        // Waited on synchronously so the session is signed in before any test runs; the login goes
        // through the /token and user answers above.
        App.Session.Login(new Nornetix.Core.BusinessLogic.Account.Credentials { Username = "ann", Password = "secret" }).Wait();
    }

    public void Dispose()
    {
        _scope.Dispose();
        // Waited on so the shared session is signed out before the next constructor signs in
        // again.
        App.Session.Logout().Wait();
    }

    /// <summary>
    /// A new tenant on each read. Its id 5 is the leading segment of every expected URL.
    /// </summary>
    private static ITenantProvider Site5 => new SiteTenant();

    private IApiService Api => _host.Get<IApiService>();

    [Fact]
    public async Task TimeChart_AsksForTheChosenGrouping_ReusesOneAlreadyLoaded_AndPagesBackFromTheNewest()
    {
        // As the summary report of Activity By Date builds its time dimension.
        var report = new DailyActivityTimeReportViewModel(12, 15, 45, Api, Site5, _scope);
        var shown = new List<object>();
        report.Chart.Info.Subscribe(x => shown.Add(x.Data));
        var weekly = report.DisplayedTime.DataSource.Items.Single(x => x.Value == DailyActivityTimeRange.Weekly);
        // The picker's default, which is the Day grouping.
        var daily = report.DisplayedTime.CurrentValue;

        // Hidden dimensions send nothing until fetched.
        report.DisplayedTime.Set(weekly);
        report.DisplayedTime.Set(daily);
        Assert.Empty(_asked);

        // Fetch loads only the current grouping: one request and one chart.
        report.Fetch();
        await PresentationFoundationTests.WaitFor(() => shown.Count == 1);
        // Switching to Weekly after the first fetch loads that grouping with its own request.
        report.DisplayedTime.Set(weekly);
        await PresentationFoundationTests.WaitFor(() => shown.Count == 2);
        // Returning to Day draws a third chart from the pages kept earlier, which is why only two
        // URLs are expected.
        report.DisplayedTime.Set(daily);
        await PresentationFoundationTests.WaitFor(() => shown.Count == 3);

        Assert.Equal(new[]
        {
            "/5/api/passanalytics/12/activity_by_date/time?timePeriod=Day&take=45&pageSize=15",
            "/5/api/passanalytics/12/activity_by_date/time?timePeriod=Week&take=45&pageSize=15",
        }, _asked);
        Assert.Contains("Mar 3", Rows(shown.Last()));

        // Page 0 is the newest; 45 items in pages of 15 give pages 0..2.
        Assert.False(report.Next.Enability.IsEnabled);
        // Two Prev steps move from page 0 to page 2, the last of 45 / 15 = 3 pages. Both steps use
        // pages already loaded, so _asked still holds two URLs.
        await report.Prev.Execution.Operation.Run(true);
        await report.Prev.Execution.Operation.Run(true);
        await PresentationFoundationTests.WaitFor(() => Rows(shown.Last()).Contains("Feb 17"));
        Assert.False(report.Prev.Enability.IsEnabled);
        Assert.True(report.Next.Enability.IsEnabled);
        Assert.Equal(2, _asked.Count);
    }

    [Fact]
    public async Task UnitsChart_DrawsTheServersRowsForTheGrouping_WithAPeriodColumnThenEachServerColumnAndItsTooltip()
    {
        var report = new DailyActivityReportViewModel(12, DailyActivityReportType.AverageActivitySummary, Api, Site5, _scope);
        IGoogleChartViewModel.ChartInfo shown = null;
        report.Chart.Info.Subscribe(x => shown = x);
        // Set before Fetch; the resolved script carries it as the chart's width.
        report.Chart.Width = 320;

        report.Fetch();
        await PresentationFoundationTests.WaitFor(() => shown != null);
        // A second Fetch once the data is loaded sends nothing, which the single expected URL
        // checks.
        report.Fetch();

        Assert.Equal(new[] { "/5/api/passanalytics/12/v2/activity_by_date?reportType=AverageActivitySummary" }, _asked);
        // The day view opens on the first ten days; Prev goes back towards the later blocks.
        Assert.Contains("\"1\"", Rows(shown.Data));
        // Script.Resolve turns the data and options into the chart script. The script must declare
        // a string Period column, then a number column and an HTML tooltip column for each entry
        // of Columns, in order.
        var script = report.Chart.Script.Resolve(shown.Data, shown.Options);
        Assert.Contains(
            """
            dataTable.addColumn({"type":"string","label":"Period"});
            dataTable.addColumn({"type":"number","label":"Learn"});
            dataTable.addColumn({"type":"string","role":"tooltip","p":{"html":true}});
            dataTable.addColumn({"type":"number","label":"Reinforce"});
            dataTable.addColumn({"type":"string","role":"tooltip","p":{"html":true}});
            """.ReplaceLineEndings(), script.ReplaceLineEndings());
        Assert.Contains("width: 320,", script);
        // Each series takes its column's Color and stays out of the legend.
        Assert.Contains("""{"color":"#f00","visibleInLegend":false},{"color":"#0f0","visibleInLegend":false}""", script);

        // On the first block Next is disabled. Two Prev steps reach the second and third blocks,
        // and after the third block Prev is disabled.
        Assert.False(report.Next.Enability.IsEnabled);
        await report.Prev.Execution.Operation.Run(true);
        Assert.Contains("\"11\"", Rows(shown.Data));
        await report.Prev.Execution.Operation.Run(true);
        Assert.Contains("\"21\"", Rows(shown.Data));
        Assert.False(report.Prev.Enability.IsEnabled);

        // Subscribed after paging, so the recorded values follow the switch to Weekly. The
        // sequence ends false, which leaves Weekly with no Prev.
        var visible = new List<bool>();
        report.Prev.Visibility.VisibilityChanged.Subscribe(visible.Add);
        report.DisplayedTime.Set(report.DisplayedTime.DataSource.Items.Single(x => x.Value == DailyActivityTimeRange.Weekly));
        Assert.Contains("\"W1\"", Rows(shown.Data));
        Assert.Equal(new[] { true, false }, visible);
        // The grouping change and all the paging were answered from the one response.
        Assert.Single(_asked);
    }

    [Fact]
    public async Task DailyGoals_AsksForTheMonthOfTheChosenDay_OtherPeriodsHideTheDayChoice()
    {
        // The navigation service and the main thread are recorders made by
        // PresentationFoundationTests; the RawDateTime gives the screen a fixed current time.
        var screen = new DailyGoalsCombinedStatisticsViewModel(
            Api, Site5, new RawDateTime(new DateTime(2024, 5, 15, 10, 0, 0)),
            (INavigationService)(object)PresentationFoundationTests.Recorder<INavigationService>.Create(),
            new BackgroundNotification(new ApplicationLifecycle(), new ApplicationStateConfig()),
            (IMainThread)(object)PresentationFoundationTests.Recorder<IMainThread>.Create());
        // The link's id 12 is the group in every URL.
        screen.Initialize(new ObjectLink("12"));

        // Every period of the picker is named; Month is the default and shows the day choice.
        Assert.Equal(new[] { "Day", "Week", "Month", "Quarter", "Year", "All Time" },
            screen.Periods.DataSource.Items.Select(x => x.ToLocalizedString()));
        Assert.Equal(TimePeriod.Month, screen.Periods.CurrentValue.Value);
        // ReportFor starts at 1, which both reports send as dayOffset.
        Assert.Equal(1, screen.ReportFor.CurrentValue.Value);
        Assert.True(screen.ReportFor.CurrentVisible);

        // Each report sends one request on Start and one more when the period changes, four in
        // all.
        screen.UnitsReport.Start();
        screen.TimeReport.Start();
        await PresentationFoundationTests.WaitFor(() => _asked.Count == 2);
        screen.Periods.Set(screen.Periods.DataSource.Items.Single(x => x.Value == TimePeriod.Week));
        await PresentationFoundationTests.WaitFor(() => _asked.Count == 4);

        // Week hides the day choice. The requests are compared sorted because the two reports ask
        // in no fixed order.
        Assert.False(screen.ReportFor.CurrentVisible);
        // The units and the time report ask for the same day and period.
        Assert.Equal(new[]
        {
            "/5/api/passanalytics/12/v2/daily_goals?dayOffset=1&period=2",
            "/5/api/passanalytics/12/v2/daily_goals?dayOffset=1&period=3",
            "/5/api/passanalytics/12/v2/symera?dayOffset=1&period=2",
            "/5/api/passanalytics/12/v2/symera?dayOffset=1&period=3",
        }, _asked.Order());
    }

    /// <summary>
    /// PointSystem has no name of its own among the titles, so it is shown as N/A.
    /// </summary>
    [Theory]
    [InlineData(DailyActivityReportType.Mse, "TestMaster")]
    [InlineData(DailyActivityReportType.CptCode, "Patient Care Activity")]
    [InlineData(DailyActivityReportType.Eval, "EvalMaster")]
    [InlineData(DailyActivityReportType.Combined, "Combined")]
    [InlineData(DailyActivityReportType.Notifications, "Notifications")]
    [InlineData(DailyActivityReportType.Procedure, "Procedure")]
    [InlineData(DailyActivityReportType.Knowledge, "Knowledge Activity")]
    [InlineData(DailyActivityReportType.PointSystem, "N/A")]
    [InlineData(DailyActivityReportType.AverageActivitySummary, "Average Activity Summary")]
    public void DateReport_TitleIsTheNameOfItsType_OthersAreNA(DailyActivityReportType type, string title)
    {
        // The report name's ToString is the title the screens show.
        Assert.Equal(title, new DateReportName(type).ToString());
    }

    /// <summary>
    /// Chart data as JSON text, so tests can look for a row's label as a quoted string such as "1".
    /// </summary>
    private static string Rows(object data) => Newtonsoft.Json.JsonConvert.SerializeObject(data);


    /// <summary>
    /// The signed-in site the screens read their tenant from.
    /// </summary>
    private sealed class SiteTenant : ITenantProvider
    {
        /// <summary>
        /// Id 5 becomes the first segment of the report URLs.
        /// </summary>
        public Tenant Current { get; } = new Tenant("5");
    }
}
