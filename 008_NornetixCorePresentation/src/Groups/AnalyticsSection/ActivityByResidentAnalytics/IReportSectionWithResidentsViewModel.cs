/*
 * Report section with one residents bar chart, one residents list and a title.
 */
namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public interface IReportSectionWithResidentsViewModel
    {
        BarChartViewModel ResidentsChart { get; }
        ResidentsSectionViewModel NotEnteredResidents { get; }
        string Title { get; }
    }
}
