using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.SmartLearning;

/// <summary>
/// An item already taken in a session; Stem is the start of its text.
/// </summary>
public record TakenSessionItem
{
    public string Id { get; set; }
    public ItemType Type { get; set; }
    public ObjectLink? Specialty { get; set; }
    public ObjectLink? Topic { get; set; }
    public string Stem { get; set; }
}
