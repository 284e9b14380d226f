namespace Nornetix.Core.Data.PassStatistics;

/// <summary>
/// Residents of a group by category. UserTimezone is the time zone the day is counted in.
/// </summary>
public record DailyReadingReport
{
    public string GroupName { get; set; }
    public string GroupLogo { get; set; }
    public TimeZoneInfo UserTimezone { get; set; }
    public Dictionary<PassCategory, List<DailyReadingResidentInfo>> Details { get; set; } = new();
}
