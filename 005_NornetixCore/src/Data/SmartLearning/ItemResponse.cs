using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.SmartLearning;

/// <summary>
/// The user's answer to a session item, the mastery chosen and the intervals spent on it.
/// </summary>
public record ItemResponse
{
    public string ItemId { get; set; }
    public ItemType ItemType { get; set; }
    public int Answer { get; set; }
    public int Mastery { get; set; }
    public TimeInterval[] TimeSpent { get; set; } = Array.Empty<TimeInterval>();
}
