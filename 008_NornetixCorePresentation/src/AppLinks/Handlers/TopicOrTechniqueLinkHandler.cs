/*
 * Handles /topicview or /topicview.aspx links that have an id query value. It hands the id and the
 * link's site id to the shared topic-or-technique page resolver, which chooses between a topic
 * page and a technique page.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.SkillMaster;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.TechniqueGuide;
using Nornetix.Core.Presentation.Topics;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class TopicOrTechniqueLinkHandler : IAppLinkHandler
    {
        private readonly ISiteResolver _siteResolver;
        private readonly ITopicOrTechniquePageResolver _pageResolver;
        private readonly Regex _pattern = new Regex(@"^/topicview(?:.aspx)?$", RegexOptions.IgnoreCase);

        public TopicOrTechniqueLinkHandler(ISiteResolver siteResolver, ITopicOrTechniquePageResolver pageResolver)
        {
            _siteResolver = siteResolver;
            _pageResolver = pageResolver;
        }

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            var query = HttpUtility.ParseQueryString(url.Query);

            // CanHandle cannot tell whether the id names a topic or a technique; only the resolver
            // call in GetPage finds that out.
            return _pattern.IsMatch(path) && !string.IsNullOrEmpty(query["id"]);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            if (!_pattern.Match(path).Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var query = HttpUtility.ParseQueryString(url.Query);
            var id = query["id"];
            // The site id is resolved again from the link host. For an unknown host it is null,
            // and the resolver then returns a null page.
            var siteId = _siteResolver.ResolveSiteId(url);

            return _pageResolver.Resolve(siteId, id);
        }
    }
}
