/*
 * Immutable description of an item shown to the user. Valid requires ItemId, ItemType and Location
 * to be non-empty, while ContentId is optional.
 */
namespace Nornetix.Core.Presentation.Impressions
{
    public record ImpressionAttrs
    {
        public string ItemId { get; init; }
        public string ItemType { get; init; }
        public string Location { get; init; }
        public string ContentId { get; init; }

        public bool Valid() => !string.IsNullOrEmpty(ItemId) && !string.IsNullOrEmpty(ItemType) && !string.IsNullOrEmpty(Location);
    }
}
