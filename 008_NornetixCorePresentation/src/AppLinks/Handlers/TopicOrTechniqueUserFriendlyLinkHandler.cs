/*
 * Handles readable links of the form /{slug}/{number}/{slug}. It takes the numeric middle segment
 * as the topic-or-technique id and passes it, with the host's site id, to the shared page
 * resolver.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class TopicOrTechniqueUserFriendlyLinkHandler : IAppLinkHandler
    {
        private readonly ISiteResolver _siteResolver;
        private readonly ITopicOrTechniquePageResolver _pageResolver;
        /// <summary>
        /// The pattern has no IgnoreCase, so the slugs must be lowercase letters, digits or
        /// hyphens. /some-topic/123/intro-text yields the id "123", and the last slug may be empty.
        /// </summary>
        private readonly Regex _pattern = new Regex(@"^/([a-z0-9-]+)/([0-9]+)/([a-z0-9-]*)(#*[a-z]*)$");

        public TopicOrTechniqueUserFriendlyLinkHandler(ISiteResolver siteResolver, ITopicOrTechniquePageResolver pageResolver)
        {
            _siteResolver = siteResolver;
            _pageResolver = pageResolver;
        }

        public bool CanHandle(Uri url)
        {
            var path = url.GetComponents(UriComponents.Path | UriComponents.Query | UriComponents.Fragment, UriFormat.UriEscaped);
            return _pattern.IsMatch(path);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetComponents(UriComponents.Path | UriComponents.Query | UriComponents.Fragment, UriFormat.UriEscaped);
            var m = _pattern.Match(path);
            if (!m.Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            // The site id is null for an unknown host, and the resolver then returns a null page.
            var siteId = _siteResolver.ResolveSiteId(url);
            var topicOrTechniqueId = m.Groups[2].Value;
            return _pageResolver.Resolve(siteId, topicOrTechniqueId);
        }
    }
}
