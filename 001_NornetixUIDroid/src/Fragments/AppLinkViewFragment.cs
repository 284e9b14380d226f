/*
 * Hosts an AppLinkViewModel in its activity and gives it no layout of its own, only an empty
 * RelativeLayout. What appears on screen comes from ShowStateOf, which is applied to that view
 * with the model's Navigate member.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Fragments
{
    [NavigatableFragment(typeof(AppLinkViewModel), HostInActivity = true)]
    public class AppLinkViewFragment : BaseViewModelFragment2<AppLinkViewModel>
    {
        public AppLinkViewFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return new RelativeLayout(container.Context);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Added to Bindings so that a reference to the binding is held. Each change of
            // Navigate.State runs ShowStateOf on the view again.
            Bindings.Add(this.SetBinding(() => ViewModel.Navigate.State).WhenSourceChanges(() =>
            {
                View.ShowStateOf(ViewModel.Navigate);
            }));
        }
    }
}
