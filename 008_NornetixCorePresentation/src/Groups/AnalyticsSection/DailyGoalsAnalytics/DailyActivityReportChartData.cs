/*
 * Derives the data table layout and the series settings for a chart from one column array given at
 * construction.
 */
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics
{
  public class DailyActivityReportChartData
  {
    public DailyActivityReportChartData(params ChartRowDescription[] columns)
    {
      Columns = columns;
      DataDescription = DataTable.PeriodWithColumns(columns);
      Series = new SeriesFromChartRowDescription(columns);
    }

    /// <summary>
    /// Setters allow replacing this after construction; Columns is not updated along with it.
    /// </summary>
    public DataTable DataDescription { get; set; }
        
    public SeriesFromChartRowDescription Series { get; set; }
    
    public ChartRowDescription[] Columns { get; }
  }
}
