namespace Nornetix.Core.Data;

/// <summary>
/// A section a site offers, named as the site specification lists it, e.g. "Topics". Two resources
/// with the same name are equal.
/// </summary>
public readonly record struct SiteResource(string Name)
{
    public static readonly SiteResource Events = new(nameof(Events));
    public static readonly SiteResource Topics = new(nameof(Topics));
    public static readonly SiteResource Techniques = new(nameof(Techniques));
    public static readonly SiteResource Cards = new(nameof(Cards));
    public static readonly SiteResource QBank = new(nameof(QBank));
    public static readonly SiteResource Cases = new(nameof(Cases));
    public static readonly SiteResource Videos = new(nameof(Videos));
    public static readonly SiteResource Podcasts = new(nameof(Podcasts));
    public static readonly SiteResource Evidence = new(nameof(Evidence));
    public static readonly SiteResource Groups = new(nameof(Groups));

    /// <summary>
    /// Every known resource; used when a site lists none.
    /// </summary>
    public static IEnumerable<SiteResource> GetAll() =>
        new[] { Events, Topics, Techniques, Cards, QBank, Cases, Videos, Podcasts, Evidence, Groups };

    public override string ToString() => Name;
}
