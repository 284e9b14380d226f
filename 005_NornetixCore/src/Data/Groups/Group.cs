/*
 * Describes entries in a group listing. Each GroupListingItem carries an ItemType and three slots,
 * one each for a group, an event and an event connection; nothing here checks which slot is
 * filled.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;

namespace Nornetix.Core.Data.Groups;

public class GroupListingItem
{
    public string Id { get; set; }

    public ItemType Type { get; set; }

    public GroupListItem Group { get; set; }

    public EventListItem Event { get; set; }

    public EventConnectionListItem EventConnection { get; set; }
}

public class GroupListItem
{
    public string Id { get; set; }

    public string GroupName { get; set; }

    public string ShortName { get; set; }

    public string Picture { get; set; }

    public string ThumbnailUrl { get; set; }

    public GroupKind Kind { get; set; }

    public ObjectLink Specialty { get; set; }

    public ObjectLink Category { get; set; }

    /// <summary>
    /// Uses ShortName unless it is null or empty, so a ShortName of "" falls back to GroupName.
    /// </summary>
    public string DisplayName => string.IsNullOrEmpty(ShortName) ? GroupName : ShortName;
}
