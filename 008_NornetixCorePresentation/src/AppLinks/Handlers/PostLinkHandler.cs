/*
 * Maps /post/view or /post/view.aspx links that have an id query value to the article page,
 * passing the id unchanged.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Nornetix.Core.Presentation.Articles;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class PostLinkHandler : IAppLinkHandler
    {
        /// <summary>
        /// The optional group accepts the path with or without the .aspx suffix, ignoring case.
        /// </summary>
        private readonly Regex _pattern = new Regex(@"^/post/view(?:.aspx)?$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            var query = HttpUtility.ParseQueryString(url.Query);

            // A missing or empty id leaves the link for other handlers. The id is not checked for
            // format.
            return _pattern.IsMatch(path) && !string.IsNullOrEmpty(query["id"]);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            if (!_pattern.Match(path).Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var query = HttpUtility.ParseQueryString(url.Query);
            var id = query["id"];

            var page = NavItem.Create<ArticleViewModel>(new ArticleViewModel.Params
            {
                Id = id
            });
            return Task.FromResult(page);
        }
    }
}
