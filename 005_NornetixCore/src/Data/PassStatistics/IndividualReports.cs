/*
 * Collects individual-report resident entries under one group name; the list starts empty.
 */
namespace Nornetix.Core.Data.PassStatistics;

public record IndividualReports
{
    public string GroupName { get; set; } = string.Empty;
    public List<IndividualReportResidentInfo> Residents { get; set; } = [];
}
