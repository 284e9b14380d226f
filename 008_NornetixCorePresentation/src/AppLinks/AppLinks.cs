/*
 * Routes an app link to the first handler that accepts it and returns the navigation target
 * together with the site id of the link's host. The constructor records once per handler type
 * whether it carries SkipHostValidationAttribute. CanHandle and Resolve both resolve the site id
 * and test handlers through the private CanHandle, so an unmarked handler matches only when the
 * host maps to a site.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.AppLinks
{
    public class AppLinks : IAppLinks
    {
        private readonly ISiteResolver _siteResolver;
        private IAppLinkHandler[] _handlers;
        private Dictionary<Type, bool> _skipHostValidationMap;

        public AppLinks(ISiteResolver siteResolver, IAppLinkHandler[] handlers)
        {
            _siteResolver = siteResolver;
            _handlers = handlers;

            _skipHostValidationMap = new Dictionary<Type, bool>();
            foreach (var type in handlers.Select(h => h.GetType()))
            {
                var attribute = type.GetCustomAttributes(typeof(SkipHostValidationAttribute), true).FirstOrDefault();
                _skipHostValidationMap[type] = attribute != null;
            }
        }

        public bool CanHandle(Uri url)
        {
            var siteId = _siteResolver.ResolveSiteId(url);
            return _handlers.Any(h => CanHandle(h, url, siteId));
        }

        public async Task<(string SiteId, NavItem Link)> Resolve(Uri url)
        {
            var siteId = _siteResolver.ResolveSiteId(url);
            var link = await ResolvePage(url, siteId).ConfigureAwait(false);
            return (siteId, link);
        }

        private bool CanHandle(IAppLinkHandler handler, Uri url, string siteId)
        {
            return (_skipHostValidationMap[handler.GetType()] || !String.IsNullOrEmpty(siteId))
                && handler.CanHandle(url);
        }

        private Task<NavItem>? ResolvePage(Uri url, string siteId)
        {
            // Handlers are tried in array order and the first match wins, so the order of the
            // injected array decides which page a link opens.
            var handler = _handlers.FirstOrDefault(h => CanHandle(h, url, siteId));
            if (handler != null)
                return handler.GetPage(url);

            // When no handler matches, the result is a completed task with a null link rather than
            // an exception.
            return Task.FromResult<NavItem>(null);
        }
    }
}
