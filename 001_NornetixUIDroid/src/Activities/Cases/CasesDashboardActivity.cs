/*
 * Shows the paged list of cases with pull-to-refresh and a segmented header for choosing the
 * order. OnCreate fills the inherited view fields before handing over to the base dashboard. The
 * base dashboard pages through the view model's Cases collection. When a refresh of Cases ends, a
 * handler clears the swipe spinner. That handler is attached in BindEvents and detached in
 * UnBindEvents, which OnDestroy calls before the base teardown.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Adapters.Common;
using System;

namespace Nornetix.UI.Droid.Activities.Cases
{
    [Activity(Label = "CasesDashboardActivity", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    [NavigatableActivity(typeof(CaseDashboardViewModel))]
    public class CasesDashboardActivity : BaseInfiniteDashboardActivity<CaseDashboardViewModel, CaseBrief, CaseViewHolder>
    {
        /// <summary>
        /// The base dashboard pages through this collection; it is the same Cases object whose
        /// Refresh.End event is hooked in BindEvents.
        /// </summary>
        protected override InfiniteCollectionEx<CaseBrief> infiniteCollection => ViewModel.Cases;
        protected override int layoutId => Resource.Layout.activity_dashboard;

        protected override int GetSelectedSegmentIndex()
        {
            // Gives the position of the current mode in the view model's Modes array; if Mode is
            // not in the array, Array.IndexOf returns -1.
            return Array.IndexOf(ViewModel.Modes, ViewModel.Mode);
        }

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            // The content view must be set before any FindViewById call, and every inherited field
            // below is assigned before base.OnCreate runs, so they already hold their views when
            // the base code starts.
            SetContentView(Resource.Layout.screen_case_list);
            swipeContainer = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
            swipeContainer.Enabled = true;


            swipeContainer.SetColorSchemeResources(Resource.Color.colorAccent);
            // The header is inflated with no parent, so it stays detached until something adds it;
            // the segmented control is therefore looked up inside the header, not in the
            // activity's content view.
            headerListView = LayoutInflater.Inflate(Resource.Layout.header_case_segement, null);
            segmentedControl = headerListView.FindViewById<Nornetix.UI.Droid.Controls.SegmentedControl>(Resource.Id.control_case_segement);
            list = FindViewById<Controls.LoadingListView>(Resource.Id.dashboard_list);
            loadingIndicator = new Nornetix.UI.Droid.Controls.CustomLoadingIndicator(FindViewById<LinearLayout>(Resource.Id.loadingIndicator));
            base.OnCreate(savedInstanceState);
            CreateToolbar();
            BindEvents();

        }

        protected override void OnResume()
        {
            base.OnResume();
            CustomToolbar.Title = Resources.GetString(Resource.String.CASESTOTALTEXT);
        }
        /// <summary>
        /// Adds the refresh-end handler on top of the base bindings; UnBindEvents has to remove the
        /// same handler, or later refreshes would still reach this activity after it is gone.
        /// </summary>
        protected override void BindEvents()
        {
            base.BindEvents();
            ViewModel.Cases.Refresh.End += Refresh_End;
        }

        protected override void UnBindEvents()
        {
            base.UnBindEvents();
            ViewModel.Cases.Refresh.End -= Refresh_End;
        }
        private void Refresh_End(object sender, AsyncOperationArgs e)
        {
            // Stops the pull-to-refresh spinner whenever a refresh of Cases ends; the event
            // arguments are ignored, so it does so whatever the outcome.
            swipeContainer.Refreshing = false;
        }

        protected override void OnDestroy()
        {
            // Detaching first drops the reference that the view model's Refresh.End event holds to
            // this activity.
            UnBindEvents();
            base.OnDestroy();
        }

        protected override void UpdateOrderMode(int order)
        {
            // The integer is cast straight to ContentOrder with no range check.
            ViewModel.Mode = (ContentOrder)order;
        }

        protected override void RefreshList()
        {
            ViewModel.Cases.Refresh.Run(false);
        }

        protected override void ListItemClick(int position)
        {
        }
    }
}
