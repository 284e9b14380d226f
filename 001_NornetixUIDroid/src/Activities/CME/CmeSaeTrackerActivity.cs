/*
 * Shows a CME program's SAE tracker from CmeSaeTrackerViewModel. OnCreate finds the views,
 * subscribes to FinishLoad and asks the view model to load. Each FinishLoad fills the header,
 * moves the Changed handler to a newly supplied TestItems collection, creates the adapter once or
 * refreshes it, and requests the next page. Child clicks are mapped from list position to an exam,
 * the survey or the certificate, and OnDestroy removes every subscription.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Groups;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Adapters.CME;
using Nornetix.UI.Droid.Controls.ExpandableListView;

namespace Nornetix.UI.Droid.Activities.CME
{
    /// <summary>
    /// A CME program's SAE tracker: the program's name, description and credits, then its steps
    /// (intro video, one row per exam, the survey and the certificate). An exam opens its details,
    /// the survey step the survey, the certificate step the certificate.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "CmeSaeTrackerActivity")]
    [NavigatableActivity(typeof(CmeSaeTrackerViewModel))]
    public class CmeSaeTrackerActivity : BaseViewModelActivity<CmeSaeTrackerViewModel>
    {
        private TextView title;
        private TextView description;
        private TextView credits;
        private AnimatedExpandableListView list;
        private CmeTrackerTestAdapter adapter;
        /// <summary>
        /// The collection that Items_Changed is currently attached to. It is compared by reference
        /// with ViewModel.TestItems to detect a replaced list.
        /// </summary>
        private IDynamicCollection<Core.BusinessLogic.Groups.TestItem> items;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cme_tracker);

            CreateToolbar();
            CustomToolbar.SetMenuVisible(false);
            CustomToolbar.Title = Localizer.Localize("CmeTracker");

            title = FindViewById<TextView>(Resource.Id.cme_tracker_title);
            description = FindViewById<TextView>(Resource.Id.cme_tracker_description);
            credits = FindViewById<TextView>(Resource.Id.cme_tracker_credits);
            list = FindViewById<AnimatedExpandableListView>(Resource.Id.cme_tracker_list);
            list.ChildClick += List_ChildClick;

            ViewModel.FinishLoad += ViewModel_FinishLoad;
            ViewModel.LoadIfNeeded();
        }

        protected override void OnDestroy()
        {
            ViewModel.FinishLoad -= ViewModel_FinishLoad;
            list.ChildClick -= List_ChildClick;
            if (items != null)
            {
                items.Changed -= Items_Changed;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Each load (the first and the reloads after an exam or the survey) builds a new list of
        /// exams; its first page is asked for here.
        /// </summary>
        private void ViewModel_FinishLoad()
        {
            // All view updates run inside RunOnUiThread, whatever thread raised FinishLoad.
            RunOnUiThread(() =>
            {
                // A load that ended without success leaves the screen as it was.
                if (!ViewModel.Loaded)
                {
                    return;
                }

                title.Text = ViewModel.Title;
                description.Text = ViewModel.Description;
                credits.Text = $"CME {ViewModel.CmeCredits} / SAE {ViewModel.SaeCredits}";

                // When the list is replaced, the handler is removed from the old collection so
                // only the current list triggers refreshes.
                if (items != ViewModel.TestItems)
                {
                    if (items != null)
                    {
                        items.Changed -= Items_Changed;
                    }
                    items = ViewModel.TestItems;
                    items.Changed += Items_Changed;
                }

                if (adapter == null)
                {
                    // The adapter is created and the first group expanded only on the first
                    // successful load. Later loads only notify, which keeps the expansion state.
                    list.SetAdapter(adapter = new CmeTrackerTestAdapter(ViewModel));
                    list.ExpandGroup(0);
                }
                else
                {
                    adapter.NotifyDataSetChanged();
                }

                ViewModel.LoadMore?.ExecuteIfNotRunning();
            });
        }

        private void Items_Changed(object sender, CollectionChangeEventArgs e)
        {
            RunOnUiThread(() => adapter?.NotifyDataSetChanged());
        }

        private void List_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            // When an intro video exists, child 0 is the video row and every later child shifts by
            // one. With a video, three exams and a survey: child 1 is exam 0, child 4 gives
            // position 3, which equals Count and opens the survey, and child 5 opens the
            // certificate.
            var position = ViewModel.IntroVideo != null ? e.ChildPosition - 1 : e.ChildPosition;
            // Only the video row yields a negative position; it is left unhandled.
            if (position < 0)
            {
                return;
            }

            if (position < ViewModel.TestItems.Count)
            {
                ViewModel.ShowTestDetails(ViewModel.TestItems[position]);
            }
            else if (ViewModel.HasSurvey && position == ViewModel.TestItems.Count)
            {
                ViewModel.OpenSurvey();
            }
            else
            {
                ViewModel.ShowCertificate();
            }

            e.Handled = true;
        }
    }
}
