/*
 * Turns an app link URL into an in-app page and opens it once this screen is active. Initialize
 * stores the URL and flags, and OnStartup runs Navigate. A signed-out user is sent to login,
 * carrying a copy of the parameters. Otherwise IAppLinks resolves the URL, the session switches
 * site if the link belongs to another one, and the page replaces this screen or the whole stack.
 * If nothing resolves, the screen goes back or to the startup page, and may also open the URL in a
 * browser.
 */
using System;
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Presentation.AppLinks;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation
{
    public class AppLinkViewModel : ViewModel,
        IHasInitializer<AppLinkViewModel.Params>
    {
        private readonly INavigationService _navigation;
        private readonly IAppLinks _appLinks;
        private Uri _url;
        private bool _root;
        private bool _openBrowserOnFail;

        public AppLinkViewModel(INavigationService navigation, IAppLinks appLinks)
        {
            _navigation = navigation;
            _appLinks = appLinks;
            Navigate = new AsyncOperation(ct => ExecuteNavigate());
        }

        public void Initialize(Params parameters)
        {
            _url = parameters?.Url;
            // Root is false when the parameters are null or Root was not set.
            _root = parameters?.Root == true;
            // With null parameters, null != false is true, so a browser opens on failure unless
            // the caller explicitly passed false.
            _openBrowserOnFail = parameters?.OpenBrowserOnFail != false;
        }

        public void Initialize(object parameters)
        {
            // A null argument passes through the cast and gives the defaults above; an object of
            // another type makes the cast throw InvalidCastException.
            Initialize((Params)parameters);
        }

        public bool Root => _root;
        public IAsyncOperation Navigate { get; }

        protected override void OnStartup()
        {
            Navigate.Execute();
        }

        private async Task ExecuteNavigate()
        {
            if (!App.Session.IsAuthenticated)
            {
                // Root is forced to true so that, when this item is opened again after login, a
                // resolved page uses Set navigation and a failed resolve leads to the startup page
                // rather than Back.
                WhenBecomeActive(() => _navigation.ShowLogin(NavOptions.ImmediateSet(), NavItem.Create<AppLinkViewModel>(new Params
                {
                    Url = _url,
                    Root = true,
                    OpenBrowserOnFail = _openBrowserOnFail
                })));
                return;
            }

            var (siteId, navItem) = await _appLinks.Resolve(_url);
            if (navItem != null)
            {
                // A pushed link's page takes this screen's place, as the redirect screens' pages do,
                // so back leads to the screen the link was followed from, not this empty one.
                var navigationType = Root ? NavigationType.Set : NavigationType.Put;
                if (siteId != null)
                {
                    if (siteId != App.Session.Site?.SiteId)
                    {
                        await App.Session.SetSite(siteId);
                        // A site change forces Set, so the new page starts a fresh stack instead
                        // of being put over screens belonging to the previous site.
                        navigationType = NavigationType.Set;
                    }
                }

                // Once: the link's page is opened when first active, not again.
                WhenBecomeActive(() => _navigation.Navigate(navItem, new NavOptions
                {
                    Type = navigationType,
                    Animated = false
                }), true);
            }
            else
            {
                // When this screen was pushed onto an existing stack it simply returns; as root
                // there is nothing to go back to, so the startup page is resolved instead.
                if (!Root)
                {
                    WhenBecomeActive(() => _navigation.Back());
                }
                else
                {
                    var next = await NavigationServiceExtensions.ResolveStartupPageNavigation();
                    WhenBecomeActive(() => next(_navigation));
                }

                if (_openBrowserOnFail)
                {
                    WhenBecomeActive(() => _navigation.ShowUrl(_url.ToString(), true));
                }
            }
        }

        public class Params
        {
            public Uri Url { get; set; }
            public bool Root { get; set; }
            public bool OpenBrowserOnFail { get; set; } = true;
        }
    }
}
