namespace Nornetix.Core.Data.PassStatistics;

/// <summary>
/// A trainee's learning time: completed so far against the time assigned.
/// </summary>
public record SymeraResidentInfo : ResidentInfo
{
    public TimeSpan TimeCompleted { get; set; }
    public TimeSpan TimeTotal { get; set; }
}
