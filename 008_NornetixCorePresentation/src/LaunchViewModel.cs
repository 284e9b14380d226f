/*
 * Launch screen that decides where the app goes first. On startup it switches an authenticated
 * session to the site from the launch options. Once the screen is active it navigates to the
 * resolved startup page. An authentication failure during the switch sends the user to login
 * instead. Other service errors are ignored and startup continues normally.
 */
using System;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation
{
    public class LaunchViewModel : ViewModel
    {
        private readonly INavigationService _navigation;
        private LaunchOptions _options;
        private bool _isBusy;
        private Task _renewal;

        public LaunchViewModel(INavigationService navigation)
        {
            _navigation = navigation;
            IsBusy = true;
        }

        #region Bindings
        
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetAndRaiseIfChanged(ref _isBusy, value); }
        }
        
        #endregion
        
        internal void SetOptions(LaunchOptions options)
        {
            // Must be called before startup for the site in the options to be applied.
            _options = options;
        }

        protected override async void OnStartup()
        {
            // Reuses the first renewal task, so a later startup awaits the same work instead of
            // switching site and navigating a second time.
            _renewal = _renewal ?? Renew();
            await _renewal;
        }

        private async Task Renew()
        {
            Action<INavigationService> next = null;

            if (App.Session.IsAuthenticated)
            {
                var siteId = _options?.SiteId;
                if (siteId != null)
                {
                    try
                    {
                        await App.Session.SetSite(siteId);
                    }
                    catch (AuthenticationException)
                    {
                        next = navigation => navigation.ShowLogin(NavOptions.ImmediateSet());
                    }
                    catch (ServiceException)
                    {
                        // ignore
                    }
                }
            }
            
            if (next == null)
            {
                next = await NavigationServiceExtensions.ResolveStartupPageNavigation();
            }

            // The navigation is held until the view model is active, so it is not run while the
            // screen is not showing.
            WhenBecomeActive(() => next(_navigation));
        }
    }
}
