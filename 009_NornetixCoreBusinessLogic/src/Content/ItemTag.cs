/*
 * Immutable record of a tag change: which item, its type and whether it is now tagged; it is
 * published through ContentService.WatchTags.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Content
{
    public class ItemTag
    {
        public ItemTag(string itemId, ItemType itemType, bool isTagged)
        {
            ItemId = itemId;
            ItemType = itemType;
            IsTagged = isTagged;
        }

        public string ItemId { get; }
        public ItemType ItemType { get; }
        public bool IsTagged { get; }
    }
}
