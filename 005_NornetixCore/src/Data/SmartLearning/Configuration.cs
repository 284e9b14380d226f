namespace Nornetix.Core.Data.SmartLearning;

/// <summary>
/// The user's learning goals.
/// </summary>
public record Configuration
{
    public int DaysPerWeek { get; set; }
    public int MinutesPerDay { get; set; }
}
