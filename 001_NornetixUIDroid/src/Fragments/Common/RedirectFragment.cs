/*
 * Serves as the screen for three redirect view models. It shows only an empty RelativeLayout, and
 * once the view exists it binds to the redirect's State so that each change redraws the state
 * display on that view. The NavigationItem it hosts is a default instance created with the
 * fragment.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.Common
{
    [NavigatableFragment(typeof(Nornetix.Core.Presentation.Topics.PollRedirectViewModel), HostInActivity = true)]
    [NavigatableFragment(typeof(Nornetix.Core.Presentation.Events.PollRedirectViewModel), HostInActivity = true)]
    [NavigatableFragment(typeof(ArticleRedirectViewModel), HostInActivity = true)]
    public class RedirectFragment : BaseViewModelFragment2<RedirectViewModel>, INavigationItemHost
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return new RelativeLayout(container.Context);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The binding is registered after the base call and kept in Bindings so it stays
            // referenced for as long as the fragment holds it.
            Bindings.Add(this.SetBinding(() => ViewModel.Redirect.State)
                .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Redirect)));
        }

        public NavigationItem NavigationItem { get; } = new NavigationItem();
    }
}
