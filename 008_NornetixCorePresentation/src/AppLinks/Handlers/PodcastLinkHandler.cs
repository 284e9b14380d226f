/*
 * Maps /Site/Podcasts/ViewPodcast?podcastId=... links to the podcast view page, passing the
 * podcastId query value as the object id.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Podcasts;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class PodcastLinkHandler : IAppLinkHandler
    {
        private readonly Regex _pattern = new Regex(@"^/Site/Podcasts/ViewPodcast$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            var query = HttpUtility.ParseQueryString(url.Query);

            // The path must match exactly, ignoring case, and podcastId must be present and
            // non-empty; other query parameters are ignored.
            return _pattern.IsMatch(path) && !string.IsNullOrEmpty(query["podcastId"]);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            if (!_pattern.Match(path).Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var query = HttpUtility.ParseQueryString(url.Query);
            // If podcastId appears twice, the parsed collection returns both values joined by a
            // comma.
            var id = query["podcastId"];
            var link = new ObjectLink { Id = id };
            var page = NavItem.Create<PodcastViewModel>(link);
            return Task.FromResult(page);
        }
    }
}
