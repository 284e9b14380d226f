namespace Nornetix.Core.Presentation.Content;

using Nornetix.Core.Data.Common;

public sealed class TaggedContentChangedMessage
{
    /// <summary>
    /// Only the item type is given; no individual item is identified.
    /// </summary>
    public ItemType ItemType { get; set; }
    public ContentChangeType ChangeType { get; set; }
    
    /// <summary>
    /// Represents count of all entries for given item type: whether visible for particular user or not.
    /// Should not be used as a replacement for collection count.
    /// </summary>
    public int Value { get; set; }
}
