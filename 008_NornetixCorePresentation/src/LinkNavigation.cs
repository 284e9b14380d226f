/*
 * Chooses how to open a URL. Links the app can resolve are pushed as an AppLinkViewModel.
 * Everything else goes to ShowUrl, with a flag that forces an external open for the listed social
 * media hosts. Strings that do not parse as a URI are handed to ShowUrl unchanged.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.AppLinks;

namespace Nornetix.Core.Presentation
{
    public class LinkNavigation : ILinkNavigation
    {
        private readonly IAppLinks appLinks;
        private readonly INavigationService navigation;
        
        /// <summary>
        /// Hosts are compared exactly, so "facebook.com" matches but "m.facebook.com", or
        /// "linkedin.com" without www, does not.
        /// </summary>
        private readonly HashSet<string> externalHintDomains = new HashSet<string>
        {
            "facebook.com",
            "www.facebook.com",
            "twitter.com",
            "instagram.com",
            "www.instagram.com",
            "www.linkedin.com",
            "www.tiktok.com",
        };
        
        public LinkNavigation(IAppLinks appLinks, INavigationService navigation)
        {
            this.appLinks = appLinks;
            this.navigation = navigation;
        }

        public void OpenLink(string url)
        {
            if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out Uri uri))
            {
                navigation.ShowUrl(url);
                return;
            } 
            
            if (appLinks.CanHandle(uri))
            {
                navigation.Push<AppLinkViewModel>(new AppLinkViewModel.Params { Url = uri });
                return;
            }

            var forceExternal = false;
            // Host throws on a relative Uri, so IsAbsoluteUri has to be checked first; relative
            // links never force an external open.
            if (uri.IsAbsoluteUri && externalHintDomains.Contains(uri.Host))
            {
                forceExternal = true;
            }
            
            // The original string is passed, not the parsed Uri.
            navigation.ShowUrl(url, forceExternal);
        }
    }
}
