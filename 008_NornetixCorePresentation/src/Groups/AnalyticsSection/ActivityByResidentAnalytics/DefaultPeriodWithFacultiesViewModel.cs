/*
 * Builds the view for one month of the eval master report, with four bar charts and two lists of
 * people who did not act. The resident and faculty lists both use ResidentViewModel with the same
 * navigation service. All four charts share the owner's disposable container. Everything is filled
 * once in the constructor from the period data, and nothing here changes it afterwards.
 */
using Nornetix.Core.Data.PassStatistics;
using System.Globalization;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;

public class DefaultPeriodWithFacultiesViewModel : IReportSectionWithFacultiesViewModel
{
    private readonly ActivityByResidentWithFacultyPeriodData data;

    public DefaultPeriodWithFacultiesViewModel(
        ActivityByResidentWithFacultyPeriodData data,
        INavigationService navigation,
        CompositeDisposable subscriptions)
    {
        this.data = data;
        // The heading is upper-cased at runtime, giving "NOT ENTERED"; the list holds one row per
        // user in NotEnteredUsers and is empty when that sequence is.
        NotEnteredResidents = new() {
            Title = $"not entered".ToUpper(),
            Residents = data.ResidentsPerformance.NotEnteredUsers
                .Select(x => new ResidentViewModel(x, navigation))
                .ToArray()
        };
        // Faculty members come from FacultyPerformance.NotEnteredUsers but are still wrapped as
        // ResidentViewModel, so they get the same row view and navigation as residents.
        NotGradedFaculties = new() {
            Title = $"not graded".ToUpper(),
            Residents = data.FacultyPerformance.NotEnteredUsers
                .Select(x => new ResidentViewModel(x, navigation))
                .ToArray()
        };
        // All four charts use the same style and receive the same subscriptions container passed
        // in by the owning report.
        ResidentsChart = new (
            BarChartViewModel.Style.OriginWithLegend,
            subscriptions);
        FacultiesChart = new (
            BarChartViewModel.Style.OriginWithLegend,
            subscriptions);
        FacultiesHoursChart = new (
            BarChartViewModel.Style.OriginWithLegend,
            subscriptions);
        FacultiesPendingChart = new (
            BarChartViewModel.Style.OriginWithLegend,
            subscriptions);

        ResidentsChart.Set(
            data.ResidentsPerformance.Description,
            data.ResidentsPerformance.Data);
        FacultiesChart.Set(
            data.FacultyPerformance.Description,
            data.FacultyPerformance.Data);
        FacultiesHoursChart.Set(
            data.FacultyHoursPerformance.Description,
            data.FacultyHoursPerformance.Data);
        FacultiesPendingChart.Set(
            data.FacultyPendingPerformance.Description,
            data.FacultyPendingPerformance.Data);
    }

    public BarChartViewModel ResidentsChart { get; }
    public BarChartViewModel FacultiesChart { get; }
    public BarChartViewModel FacultiesHoursChart { get; }
    public BarChartViewModel FacultiesPendingChart { get; }
    public ResidentsSectionViewModel NotEnteredResidents { get; }
    public ResidentsSectionViewModel NotGradedFaculties { get; }
    /// <summary>
    /// The month label is taken from ResidentsPerformance alone; for example, month 11 gives "NOV".
    /// </summary>
    public string Title => new DateTime(data.ResidentsPerformance.Year, data.ResidentsPerformance.Month, 1)
        .ToString("MMM", CultureInfo.InvariantCulture)
        .ToUpper();
}
