/*
 * A daily activity report that holds several dimension view models, exposed both as a select-field
 * menu and as a reactive sequence. It inherits Title, ReportType and Fetch from
 * IDailyActivityReportViewModel.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public interface IMultiDimensionalDailyActivityReportViewModel: IDailyActivityReportViewModel
    {
        SelectFieldViewModel<DimensionalDailyActivityReportViewModel> Menu { get; }
        IReactiveEnumerable<DimensionalDailyActivityReportViewModel> Dimensions { get; }
    }
}
