/*
 * Four activity figures for one period, all in the same shape: residents' performance, and faculty
 * performance, hours and pending.
 */
namespace Nornetix.Core.Data.PassStatistics;

public record ActivityByResidentWithFacultyPeriodData
{
    public ActivityByResidentPeriodData ResidentsPerformance { get; set; }
    public ActivityByResidentPeriodData FacultyPerformance { get; set; }
    public ActivityByResidentPeriodData FacultyHoursPerformance { get; set; }
    public ActivityByResidentPeriodData FacultyPendingPerformance { get; set; }
}
