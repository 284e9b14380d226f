/*
 * Maps /user/{digits} paths, in any letter case, to the profile info page for that user id.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.ProfileInfo;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class UserLinkHandler : IAppLinkHandler
    {
        private readonly Regex pattern = new Regex(@"^/user/(\d+)$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            return pattern.IsMatch(path);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            var m = pattern.Match(path);
            if (!m.Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var id = m.Groups[1].Value;
            // For /user/15 the link id is "15", with a null second argument. A non-digit id such
            // as /user/abc is left to other handlers.
            var link = new ObjectLink(id, null);
            var page = NavItem.Create<ProfileInfoViewModel>(link);
            return Task.FromResult(page);
        }
    }
}
