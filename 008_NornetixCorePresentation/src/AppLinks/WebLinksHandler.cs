/*
 * Decides whether an incoming web link opens in the app. ResolveTargetUrl either unwraps a
 * /web2app redirect link or passes the URL through unchanged. Handle then logs an analytics event
 * and pushes the app-link page with the result. A link that yields no target URL is reported as
 * not handled.
 */
using System;
using System.Linq;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.AppLinks
{
    public class WebLinksHandler : IWebLinksHandler
    {
        private INavigationService _navigation;
        private ITracker _tracker;

        public WebLinksHandler(INavigationService navigation, ITracker tracker)
        {
            _navigation = navigation;
            _tracker = tracker;
        }

        public bool Handle(WebLink link)
        {
            var result = ResolveTargetUrl(link.Url);
            // Pass-through URLs are flagged as temporary, which becomes OpenBrowserOnFail;
            // unwrapped redirect targets are not flagged.
            var appLinkHostOverride = result.IsTemporary;
            if (result.Url != null)
            {
                _tracker.TrackEvent(new Event
                {
                    Name = "open_app_link",
                    Dimensions = { { Dimension.Url, result.Url.ToString() }, { Dimension.Referrer, link.ReferrerUrl?.ToString() } }
                });
                _navigation.Push<AppLinkViewModel>(new AppLinkViewModel.Params { Url = result.Url, Root = link.AppLaunch, OpenBrowserOnFail = appLinkHostOverride });
                return true;
            }

            return false;
        }

        private static (Uri Url, bool IsTemporary) ResolveTargetUrl(Uri url)
        {
            if (url.Host == "api.app-portal.example" && url.AbsolutePath == "/web2app")
            {
                // Only the first url parameter counts. Its value is URL-decoded and must parse as
                // an absolute URI; otherwise the method returns a null URL and Handle returns
                // false.
                var urlParameter = url.Query.TrimStart('?').Split("&").Where(t => !String.IsNullOrEmpty(t)).Select(t => t.Split('=')).FirstOrDefault(p => p[0] == "url");
                if (urlParameter != null && urlParameter.Length > 1 && Uri.TryCreate(System.Net.WebUtility.UrlDecode(urlParameter[1]), UriKind.Absolute, out var parsedUrl))
                    return (parsedUrl, false);
                return (null, false);
            }
            return (url, true);
        }
    }
}
