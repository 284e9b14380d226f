namespace Nornetix.Core.Data.SmartLearning;

/// <summary>
/// A proposed change of the session length, in minutes, with the reason for it.
/// </summary>
public record ConfigurationAdjustment
{
    public ConfigurationAdjustmentReason Reason { get; set; }
    public int CurrentSessionLength { get; set; }
    public int ProposedSessionLength { get; set; }
}
