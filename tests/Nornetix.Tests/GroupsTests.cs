/*
 * Checks two pieces of the groups analytics presentation: the fixed title each
 * activity-by-resident report type renders, and the series labels a chart data set parsed from a
 * JSON array reads from its rows' tooltip cells.
 */
using System.Collections;
using Newtonsoft.Json;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Xunit;
using ResidentReportName = Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics.ReportName;

namespace Nornetix.Tests;

public class GroupsTests
{
    /// <summary>
    /// Each row pairs a report type with the exact text ToString must give, and the titles are not
    /// always the enum member's name: CptCode reads as Patient Care Activity, Mse as TestMaster. A
    /// new report type needs its own row here.
    /// </summary>
    [Theory]
    [InlineData(ActivityByResidentReportType.Mse, "TestMaster")]
    [InlineData(ActivityByResidentReportType.CptCode, "Patient Care Activity")]
    [InlineData(ActivityByResidentReportType.Eval, "EvalMaster")]
    [InlineData(ActivityByResidentReportType.Combined, "Combined")]
    [InlineData(ActivityByResidentReportType.Notifications, "Notifications")]
    [InlineData(ActivityByResidentReportType.Procedure, "Procedure")]
    [InlineData(ActivityByResidentReportType.Knowledge, "Knowledge Activity")]
    [InlineData(ActivityByResidentReportType.Time, "Time Spent")]
    [InlineData(ActivityByResidentReportType.SelfMastery, "SelfMastery")]
    public void Report_title_is_the_name_of_its_type(ActivityByResidentReportType type, string title)
    {
        Assert.Equal(title, new ResidentReportName(type).ToString());
    }

    [Fact]
    public void Series_labels_come_from_the_tooltips_of_the_first_row_with_values()
    {
        // Rows are [label, value, tooltip, value, tooltip]. The first row has zero values and the
        // text "null" as tooltips, so the expected labels can only come from the second row.
        var data = JsonConvert.DeserializeObject<ArrayList>(
            """[["01/02", 0, "null", 0, "null"], ["01/03", 3, "Learn", 2, "Reinforce"]]""");
        // Two numeric series with tooltips, matching the two value/tooltip pairs in each row.
        var columns = new[]
        {
            new ChartRowDescription(new ChartRowDescriptionData { Name = "Learn", Type = "number" }) { WithTooltip = true },
            new ChartRowDescription(new ChartRowDescriptionData { Name = "Reinforce", Type = "number" }) { WithTooltip = true }
        };

        // TryParse must succeed before dataSet is usable, so GetDescriptions is only reached on a
        // parsed set.
        Assert.True(ReportGoogleChartDataSet.TryParse(data, out var dataSet));
        Assert.Equal(new[] { "Learn", "Reinforce" }, dataSet.GetDescriptions(columns));
    }
}
