/*
 * Adds one pass category to the shared resident fields for individual reports.
 */
namespace Nornetix.Core.Data.PassStatistics;

public record IndividualReportResidentInfo : ResidentInfo
{
    public PassCategory Category { get; set; }
}
