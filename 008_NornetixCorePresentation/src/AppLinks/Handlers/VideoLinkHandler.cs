/*
 * Maps /video/view or /video/view.aspx links that have an id query value to the video page,
 * passing the id as the object link id.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Videos;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class VideoLinkHandler : IAppLinkHandler
    {
        private readonly Regex _pattern = new Regex(@"^/video/view(?:.aspx)?$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            var query = HttpUtility.ParseQueryString(url.Query);

            // Both the path and a non-empty id are required. The id is passed as a decoded string
            // with no format check, and extra query parameters are ignored.
            return _pattern.IsMatch(path) && !string.IsNullOrEmpty(query["id"]);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            if (!_pattern.Match(path).Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var query = HttpUtility.ParseQueryString(url.Query);
            var id = query["id"];

            var link = new ObjectLink { Id = id };
            var page = NavItem.Create<VideoViewModel>(link);
            return Task.FromResult(page);
        }
    }
}
