using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.SmartLearning;

/// <summary>
/// An item of a session, a question or a flash card, by its id.
/// </summary>
public record SessionItem
{
    public string Id { get; set; }
    public ItemType Type { get; set; }
}
