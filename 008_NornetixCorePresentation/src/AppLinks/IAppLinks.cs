using System;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.AppLinks;

/// <summary>
/// One handler for a family of in-app links; call CanHandle before GetPage for a given URL.
/// </summary>
public interface IAppLinkHandler
{
    bool CanHandle(Uri url);
    /// <summary>
    /// Builds the navigation target for a URL that this handler has already accepted.
    /// </summary>
    Task<NavItem> GetPage(Uri url);
}

/// <summary>
/// Front for in-app link routing: decides whether a URL is routable and resolves it.
/// </summary>
public interface IAppLinks
{
    bool CanHandle(Uri url);
    /// <summary>
    /// Returns the site the URL belongs to and the page it opens.
    /// </summary>
    Task<(string SiteId, NavItem Link)> Resolve(Uri url);
}

/// <summary>
/// Extracts the site identifier from a link URL, for handlers that need a site id to resolve pages.
/// </summary>
public interface ISiteResolver
{
    string ResolveSiteId(Uri url);
}

public interface IWebLinksHandler
{
    /// <summary>
    /// Returns whether the web link was consumed, so the caller knows whether to fall back.
    /// </summary>
    bool Handle(WebLink link);
}
