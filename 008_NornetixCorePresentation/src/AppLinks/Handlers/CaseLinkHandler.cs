/*
 * Maps /Site/Cases/View/{id} paths to the case view page, passing the id in an ObjectLink.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class CaseLinkHandler : IAppLinkHandler
    {
        /// <summary>
        /// The id segment allows letters, digits and hyphens. With IgnoreCase both the prefix and
        /// the id accept any letter case, so /site/cases/view/AB-12 yields the id "AB-12".
        /// </summary>
        private readonly Regex _pattern = new Regex(@"^/Site/Cases/View/([0-9a-z\-]+)$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            return _pattern.IsMatch(path);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            var m = _pattern.Match(path);
            if (!m.Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var id = m.Groups[1].Value;
            var link = new ObjectLink { Id = id };
            var page = NavItem.Create<CaseViewModel>(link);
            return Task.FromResult(page);
        }
    }
}
