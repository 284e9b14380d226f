#nullable enable

using System.Collections.Generic;

using Nornetix.Core.Data.Events;

namespace Nornetix.Core.Data.Sponsors;

/// <summary>
/// A sponsor's own page: the sponsor as events show it, plus the links to its listings and the
/// number of events it sponsors in each tier.
/// </summary>
public class Sponsor : Events.Sponsor
{
    public ResourceLink? ProductTopicsLink { get; set; }

    public ResourceLink? CoursesLink { get; set; }

    public ResourceLink? EventsLink { get; set; }

    public ResourceLink? CasesLink { get; set; }

    public ResourceLink? VideosLink { get; set; }

    public List<SponsoredEventsCount>? SponsoredEventsStatistic { get; set; }
}

public class SponsoredEventsCount
{
    public SponsorTier Tier { get; set; }

    public int EventsCount { get; set; }
}

/// <summary>
/// An event of the sponsor with the tier it sponsors it in.
/// </summary>
public class SponsoredEvent
{
    public EventListItem Event { get; set; }

    public SponsorTier Tier { get; set; }
}
