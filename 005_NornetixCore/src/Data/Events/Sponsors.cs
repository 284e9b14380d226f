/*
 * Sponsor data under nullable annotations: a sponsor with optional descriptive text and URLs, a
 * location and two people lists, and a Sponsorship that holds its tiers.
 */
#nullable enable

using System.Collections.Generic;

using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Data.Events;

public class Sponsor
{
    /// <summary>
    /// Declared non-nullable in this context but without an initializer, so Id holds null until it
    /// is set; Location is the same.
    /// </summary>
    public string Id { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public string? LogoUrl { get; set; }

    public string? BackgroundImageUrl { get; set; }

    public string? WebsiteUrl { get; set; }

    /// <summary>
    /// Url used specially by mobile clients to navigate to the sponsor board.
    /// </summary>
    public string? LandingUrl { get; set; }

    public Location Location { get; set; }

    /// <summary>
    /// Get-only lists that start empty, so they are never null on a new sponsor.
    /// </summary>
    public IList<UserInfo> ConsultingSurgeons { get; } = new List<UserInfo>();

    public IList<UserInfo> IndustryRepresentatives { get; } = new List<UserInfo>();
}

public class Sponsorship
{
    public IList<SponsorTier> Tiers { get; } = new List<SponsorTier>();
}
