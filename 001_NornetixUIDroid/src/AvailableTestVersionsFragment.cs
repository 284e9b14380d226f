/*
 * Shows the versions held by a StartupVersionsViewModel as rows of a ListView, with white dividers
 * between rows. OnCreateView inflates the layout and styles the list. OnResume then gives the list
 * a new adapter built over the view model, and any exception from that goes to
 * ExceptionHandler.Handle.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid
{
    [NavigatableFragment(typeof(StartupVersionsViewModel))]
    public class AvailableTestVersionsFragment : BaseViewModelFragment2<StartupVersionsViewModel>, INavigationItemHost
    {
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        private const int DistanceBetweenVersionViews = 10;

        private ListView list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.qbank_test_overview, null);

            list = view.FindViewById<ListView>(Resource.Id.list);
            list.SetFooterDividersEnabled(true);
            list.Divider = new ColorDrawable(Color.White);
            // ListView divider height is in pixels, so the gap is 10 pixels whatever the screen
            // density.
            list.DividerHeight = DistanceBetweenVersionViews;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            
            try
            {
                // A new adapter is built on every resume, not once in OnCreateView, so each return
                // to the foreground rebinds the list to the view model.
                list.Adapter = new AvailableTestVersionsAdapter(Activity, this.ViewModel);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, true);
            }
        }
    }
}
