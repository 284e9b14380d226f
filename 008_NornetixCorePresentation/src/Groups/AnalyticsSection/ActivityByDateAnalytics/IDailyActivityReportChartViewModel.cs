/*
 * Chart view model for activity by date. It offers a chart, previous and next buttons, a select
 * field for the displayed time range, and a Fetch call.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public interface IDailyActivityReportChartViewModel
    {
        UniversalCharts.IGoogleChartViewModel Chart { get; }
        ITextButtonViewModelV2 Prev { get; }
        ITextButtonViewModelV2 Next { get; }
        SelectFieldViewModel<Localizable<DailyActivityTimeRange>> DisplayedTime { get; }
        void Fetch();
    }

    /// <summary>
    /// Time range choices offered through DisplayedTime, each wrapped in Localizable.
    /// </summary>
    public enum DailyActivityTimeRange
    {
        Daily,
        Weekly,
        Monthly,
        Quarterly,
        Yearly
    }
}
