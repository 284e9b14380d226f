/*
 * Report section with four bar charts, one for residents and three for faculties, plus two
 * ResidentsSectionViewModel lists and a title. It repeats every member of the residents-only
 * section without inheriting from it.
 */
namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public interface IReportSectionWithFacultiesViewModel
    {
        BarChartViewModel ResidentsChart { get; }
        BarChartViewModel FacultiesChart { get; }
        BarChartViewModel FacultiesHoursChart { get; }
        BarChartViewModel FacultiesPendingChart { get; }
        ResidentsSectionViewModel NotEnteredResidents { get; }
        ResidentsSectionViewModel NotGradedFaculties { get; }
        string Title { get; }
    }
}
