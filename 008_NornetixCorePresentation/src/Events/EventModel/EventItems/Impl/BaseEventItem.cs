/*
 * Defines the section items that make up an event page: an abstract base holding an optional list
 * of child items and a section kind, plus one concrete item per section. Each concrete constructor
 * fixes its EventSectionType, so a consumer can branch on that value rather than on the runtime
 * type. Only LabelEventItem is built with children; every other item passes null to the base,
 * which HasSubItems reports as having none.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Presentation.Events.EventModel.EventItems.Interface;

namespace Nornetix.Core.Presentation.Events.EventModel.EventItems.Impl;

public abstract class BaseEventItem : IEventItem
{
    /// <summary>
    /// Items may be null; the base stores whatever it is given and does not copy it.
    /// </summary>
    protected BaseEventItem(IList<IEventItem> items)
    {
        Items = items;
    }

    public IList<IEventItem> Items
    {
        get;
        set;
    }

    /// <summary>
    /// False both for a null list and for an empty one, so callers can test this instead of
    /// null-checking Items themselves.
    /// </summary>
    public bool HasSubItems
    {
        get { return Items != null && Items.Any(); }
    }

    public EventSections EventSectionType
    {
        get;
        set;
    }
}

public class HeaderImageEventItem : BaseEventItem
{
    /// <summary>
    /// No children: the header image section is a leaf.
    /// </summary>
    public HeaderImageEventItem()
        : base(null)
    {
        EventSectionType = EventSections.HeaderImage;
    }

    public string LogoUrl
    {
        get;
        set;
    }
    public string BackgroundUrl
    {
        get;
        set;
    }
    public Color BackgroundColor
    {
        get;
        set;
    }
}

public class HeaderEventItem : BaseEventItem
{
    public HeaderEventItem()
        : base(null)
    {
        EventSectionType = EventSections.Header;
    }

    public string LogoUrl
    {
        get;
        set;
    }
    public string BackgroundUrl
    {
        get;
        set;
    }
    public Color BackgroundColor
    {
        get;
        set;
    }
    public string Title
    {
        get;
        set;
    }

    public string RegistrationLink
    {
        get;
        set;
    }

    public DateTime DateFrom
    {
        get;
        set;
    }

    public DateTime DateTo
    {
        get;
        set;
    }

    public Location Location
    {
        get;
        set;
    }
}

public class LocationEventItem : BaseEventItem
{
    public LocationEventItem()
        : base(null)
    {
        EventSectionType = EventSections.Location;
    }

    public Location Location
    {
        get;
        set;
    }

    public string LocationMapUrl
    {
        get;
        set;
    }
}

public class DetailsEventItem : BaseEventItem
{
    public DetailsEventItem()
        : base(null)
    {
        EventSectionType = EventSections.Details;
    }

    public Location Location
    {
        get;
        set;
    }

    public string Description
    {
        get;
        set;
    }
}

public class LabelEventItem : BaseEventItem
{
    /// <summary>
    /// The one item type that takes children, for example the course chair items grouped under a
    /// heading named by Name.
    /// </summary>
    public LabelEventItem(IList<IEventItem> items)
        : base(items)
    {
        EventSectionType = EventSections.Label;
    }

    public string Name
    {
        get;
        set;
    }
}

/// <summary>
/// Carries no data of its own beyond its section type.
/// </summary>
public class FacultyAndModeratorsEventItem : BaseEventItem
{
    public FacultyAndModeratorsEventItem()
        : base(null)
    {
        EventSectionType = EventSections.FacultyAndModerators;
    }
}

/// <summary>
/// One course chair under the course chairs label, taken from the event team.
/// </summary>
public class CourseChairItem : BaseEventItem
{
    public CourseChairItem()
        : base(null)
    {
        EventSectionType = EventSections.CourseChair;
    }

    public string FullName
    {
        get;
        set;
    }

    public string Specialty
    {
        get;
        set;
    }

    public string City
    {
        get;
        set;
    }

    public string PhotoUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Kept with the display fields so a chosen chair can be traced back to its user record.
    /// </summary>
    public string UserId
    {
        get;
        set;
    }
}
