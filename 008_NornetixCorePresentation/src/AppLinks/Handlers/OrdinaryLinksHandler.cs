/*
 * Handles a fixed table of exact site URLs, each paired with a factory that builds its page; the
 * table holds one entry, the user study-plan dashboard. CanHandle and GetPage scan the table with
 * the same comparison, so they agree on which URLs are supported.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class OrdinaryLinksHandler : IAppLinkHandler
    {
        private readonly Dictionary<Uri, Func<Task<NavItem>>> map;

        public OrdinaryLinksHandler()
        {
            map = new Dictionary<Uri, Func<Task<NavItem>>>
            {
                { Url("/Site/StudyPlanDashboard/UserStudyPlanDashboard"), UserDashboard },
            };
        }

        public bool CanHandle(Uri url)
        {
            return map.Keys.Any(key => Match(key, url));
        }

        public Task<NavItem> GetPage(Uri url)
        {
            foreach (var kv in map)
            {
                if (Match(kv.Key, url))
                {
                    return kv.Value();
                }
            }

            throw new ArgumentException($"Unsupported url: {url}", "url");
        }

        private Task<NavItem> UserDashboard()
        {
            return Task.FromResult<NavItem>(NavItem.Create<UserDashboardViewModel>());
        }

        private static Uri Url(string url)
        {
            // Uri.Compare needs absolute URIs, so each relative table path is resolved against a
            // placeholder base; the host never takes part in matching.
            return new Uri(new Uri("http://ignore.me"), url);
        }

        private static bool Match(Uri url1, Uri url2)
        {
            // Only path and query are compared, ignoring case, so a link with an added query such
            // as ?tab=2 does not match the dashboard entry.
            return Uri.Compare(url1, url2, UriComponents.PathAndQuery, UriFormat.UriEscaped, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
