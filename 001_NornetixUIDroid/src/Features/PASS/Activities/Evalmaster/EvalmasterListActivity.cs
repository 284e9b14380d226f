/*
 * Shows the resident dashboard's sections as an animated expandable list under a custom toolbar.
 * OnCreate inflates the layout, finds the content container and the list, sets up the toolbar and
 * then binds view-model properties. Load state drives what the content container shows, IsLoaded
 * attaches the adapter, Title updates the toolbar and Sections refreshes the list. Group taps are
 * handled here to animate the expand or collapse and turn the row's arrow. OnDestroy removes the
 * click listener and clears the bindings.
 */
using System.Linq.Expressions;
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Controls.ExpandableListView;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.PASS.Adapters.Evalmaster;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Evalmaster.Dashboard;
using Nornetix.Core.Infrastructure.Localization;
using AndroidX.AppCompat.Widget;
using Android.Content;

namespace Nornetix.UI.Droid.Features.PASS.Activities.Evalmaster
{
    [NavigatableActivity(typeof(ResidentDashboardViewModel))]
    [Activity(Label = "EvalmasterListActivity", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class EvalmasterListActivity : BaseViewModelActivity<ResidentDashboardViewModel>,
                                          ExpandableListView.IOnGroupClickListener
    {
        ViewGroup content;
        AnimatedExpandableListView list;
        /// <summary>
        /// Stays null until IsLoaded becomes true, which is why every use of it goes through a
        /// null-conditional call.
        /// </summary>
        EvalmasterAdapter listAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.EvalmasterListView);

            this.content = this.FindViewById<ViewGroup>(Resource.Id.content);
            
            this.list = this.FindViewById<AnimatedExpandableListView>(Resource.Id.evalmastersList);
            this.list.SmoothScrollbarEnabled = true;

            this.CreateToolbar();

            this.CustomToolbar.SetMenuVisible(false);
            
            this.CustomToolbar.Title = Localizer.Localize("Evalmaster");

            // The binding handlers use content, list and CustomToolbar, so all three must be
            // assigned before this call.
            this.BindEvents();
        }

        protected override void OnRestart()
        {
            // Redraws the rows when the activity comes back from being stopped. This does nothing
            // while no adapter exists yet.
            this.listAdapter?.NotifyDataSetChanged();

            base.OnRestart();
        }

        void BindEvents()
        {
            this.Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                                 .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            this.Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded)
                                 .WhenSourceChanges(IsLoaded));
            this.Bindings.Add(this.SetBinding(() => ViewModel.Title)
                                 .WhenSourceChanges(() => this.CustomToolbar.Title = ViewModel.Title));
            this.Bindings.Add(this.SetBinding(() => ViewModel.Sections)
                                 .WhenSourceChanges(() => this.listAdapter?.NotifyDataSetChanged()));

            this.list.SetOnGroupClickListener(this);
        }

        void UnbindEvents()
        {
            this.list.SetOnGroupClickListener(null);
            this.Bindings.Clear();
        }

        protected override void OnDestroy()
        {
            this.UnbindEvents();
            
            base.OnDestroy();
        }

        /// <summary>
        /// Returning true marks the click as handled, so the list does not run its own expand or
        /// collapse on top of the animated one.
        /// </summary>
        public bool OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id)
        {
            // The arrow may not be in the group layout, so every rotation below checks it for null
            // first.
            var arrow = clickedView.FindViewById<ImageView>(Resource.Id.arrow);

            if (this.list.IsGroupExpanded(groupPosition))
            {
                this.list.CollapseGroupWithAnimation(groupPosition);

                // Rotation 0 puts the arrow back to its resting position for a collapsed group,
                // and 180 flips it for an expanded one.
                if (arrow != null) 
                    arrow.Animate().Rotation(0);
            }
            else
            {
                this.list.ExpandGroupWithAnimation(groupPosition);

                if (arrow != null) 
                    arrow.Animate().Rotation(180);
            }

            return true;
        }

        void IsLoaded()
        {
            // The adapter is created only when the flag is true. Each time it becomes true, a new
            // adapter bound to the current ViewModel replaces the old one. A change to false
            // leaves the existing adapter in place.
            if (ViewModel.IsLoaded)
            {
                this.listAdapter = new EvalmasterAdapter(this, ViewModel);
                this.list.SetAdapter(this.listAdapter);
            }
        }
    }
}
