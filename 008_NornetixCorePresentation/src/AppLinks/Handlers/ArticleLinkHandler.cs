/*
 * Maps paths of the form /evidence/{digits}, in any letter case, to an article redirect page that
 * carries the numeric id as a string.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Articles;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class ArticleLinkHandler : IAppLinkHandler
    {
        private readonly Regex _pattern = new Regex(@"^/evidence/(\d+)$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            var match = _pattern.IsMatch(path);
            if (match)
                return true;

            return false;
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            var m = _pattern.Match(path);
            if (!m.Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            // Group 1 is the digit run, so /evidence/42 gives the id "42". GetPage checks the
            // pattern again, so a direct call with a URL that does not match throws
            // ArgumentException.
            var id = m.Groups[1].Value;
            var page = NavItem.Create<ArticleRedirectViewModel>(new ArticleRedirectViewModel.Params(id));
            return Task.FromResult(page);
        }
    }
}
