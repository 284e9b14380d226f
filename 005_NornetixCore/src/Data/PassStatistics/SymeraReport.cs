/*
 * A group's report in the user's time zone, listing residents per pass category; Details starts
 * empty.
 */
namespace Nornetix.Core.Data.PassStatistics;

public record SymeraReport
{
    public string GroupName { get; set; }
    public string GroupLogo { get; set; }
    public TimeZoneInfo UserTimezone { get; set; }
    public Dictionary<PassCategory, List<SymeraResidentInfo>> Details { get; set; } = new();
}
