/*
 * Shows the point-of-care learning tracker from PoclTrackerViewModel. After each successful load
 * it fills the header texts, adds the intro video row once, follows the current items of
 * ActivitiesInfiniteCollection, installs a new adapter and requests a page. Every change to those
 * items refreshes the list and requests another page while HasMoreItems is true. The nested
 * adapter lists the activities followed by two fixed rows, the survey and the certificate.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Groups;
using Nornetix.Core.Presentation.Groups.Steps;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Adapters.CME;

namespace Nornetix.UI.Droid.Activities.CME
{
    /// <summary>
    /// A point-of-care learning program's tracker: the program, its CME earned of the most it
    /// gives, the counts of its activities, then the activities done (paged as the list reaches
    /// its end) and the survey and certificate steps.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "PoclTrackerActivity")]
    [NavigatableActivity(typeof(PoclTrackerViewModel))]
    public class PoclTrackerActivity : BaseViewModelActivity<PoclTrackerViewModel>
    {
        private TextView title;
        private TextView description;
        private TextView total;
        private TextView legend;
        private ListView list;
        private LinearLayout video;
        private PoclTrackerAdapter adapter;
        /// <summary>
        /// The collection that Items_Changed is attached to, compared by reference with the view
        /// model's current one after each load.
        /// </summary>
        private IDynamicCollection<PoclActivityItem> items;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_pocl_tracker);

            CreateToolbar();
            CustomToolbar.SetMenuVisible(false);
            CustomToolbar.Title = Localizer.Localize("MenuPocl");

            title = FindViewById<TextView>(Resource.Id.pocl_tracker_title);
            description = FindViewById<TextView>(Resource.Id.pocl_tracker_description);
            total = FindViewById<TextView>(Resource.Id.pocl_tracker_total);
            legend = FindViewById<TextView>(Resource.Id.pocl_tracker_legend);
            list = FindViewById<ListView>(Resource.Id.pocl_tracker_list);
            video = FindViewById<LinearLayout>(Resource.Id.pocl_tracker_video);
            FindViewById<TextView>(Resource.Id.pocl_tracker_video_title).Text = Localizer.Localize("PoclIntroVideo");

            ViewModel.FinishLoad += ViewModel_FinishLoad;
            ViewModel.LoadIfNeeded();
        }

        protected override void OnDestroy()
        {
            ViewModel.FinishLoad -= ViewModel_FinishLoad;
            if (items != null)
            {
                items.Changed -= Items_Changed;
            }
            base.OnDestroy();
        }

        private void ViewModel_FinishLoad()
        {
            RunOnUiThread(() =>
            {
                if (!ViewModel.Loaded)
                {
                    return;
                }

                title.Text = ViewModel.Title;
                description.Text = ViewModel.Description;
                total.Text = $"{Localizer.Localize("PoclTotal")}: {ViewModel.TotalPclCmeDisplayString} / {ViewModel.MaximumPclDisplayString} CME";
                legend.Text = $"{Localizer.Localize("PoclLegendArticles")} {ViewModel.EvidenceVotedCount}, " +
                              $"{Localizer.Localize("PoclLegendComments")} {ViewModel.CommentWithEvidenceCount}, " +
                              $"{Localizer.Localize("PoclLegendCases")} {ViewModel.CaseVoteWithEvidenceLeft}, " +
                              $"{Localizer.Localize("PoclLegendLeft")} {ViewModel.ActivitiesLeft}";

                // The program's intro video, as the SAE tracker shows its own (once).
                if (ViewModel.IntroVideo != null && video.ChildCount == 1)
                {
                    var row = LayoutInflater.Inflate(Resource.Layout.item_video, video, false);
                    // The view holder is built from the embedded URL and kept in the row's Tag.
                    row.Tag = new CmeTrackerVideoViewHolder(ViewModel.IntroVideo.EmbeddedUrl, row);
                    video.AddView(row);
                    video.Visibility = ViewStates.Visible;
                }

                var collection = ViewModel.ActivitiesInfiniteCollection;
                if (items != collection.Items)
                {
                    if (items != null)
                    {
                        items.Changed -= Items_Changed;
                    }
                    items = collection.Items;
                    items.Changed += Items_Changed;
                }

                // Unlike the SAE tracker, every load replaces the adapter with a new one bound to
                // the current items.
                list.Adapter = adapter = new PoclTrackerAdapter(ViewModel, items);
                ViewModel.LoadMore?.ExecuteIfNotRunning();
            });
        }

        private void Items_Changed(object sender, CollectionChangeEventArgs e)
        {
            RunOnUiThread(() =>
            {
                adapter?.NotifyDataSetChanged();
                // The list asks for the next bunch once it has shown the last one.
                if (ViewModel.HasMoreItems)
                {
                    // Each change, including the arrival of a page, requests the next page, so
                    // pages keep coming until HasMoreItems is false.
                    ViewModel.LoadMore?.ExecuteIfNotRunning();
                }
            });
        }

        /// <summary>
        /// The activities done, then the survey step and the certificate step.
        /// </summary>
        private class PoclTrackerAdapter : BaseAdapter
        {
            private readonly PoclTrackerViewModel viewModel;
            private readonly IDynamicCollection<PoclActivityItem> items;

            public PoclTrackerAdapter(PoclTrackerViewModel viewModel, IDynamicCollection<PoclActivityItem> items)
            {
                this.viewModel = viewModel;
                this.items = items;
            }

            /// <summary>
            /// Two extra rows follow the activities. With 5 activities there are 7 rows: 0 to 4 are
            /// activities, 5 is the survey and 6 is the certificate.
            /// </summary>
            public override int Count => items.Count + 2;

            public override int ViewTypeCount => 2;

            /// <summary>
            /// Two view types keep recycled activity rows from being handed to the step rows, and
            /// the reverse.
            /// </summary>
            public override int GetItemViewType(int position) => position < items.Count ? 0 : 1;

            public override Java.Lang.Object GetItem(int position) => position;

            public override long GetItemId(int position) => position;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                if (position < items.Count)
                {
                    var row = convertView as CmeExamItemView ?? new CmeExamItemView(parent.Context);
                    // The row shows a title chosen by the item's kind (null for any other kind),
                    // the date in short date format, and the points with up to two decimals: 1.5
                    // gives "1.5 CME" and 2 gives "2 CME".
                    row.Set(Activity(items[position]));
                    return row;
                }

                var step = convertView as CmeSurveyOrCertificateItemView ?? new CmeSurveyOrCertificateItemView(parent.Context);
                // A step view gets its holder on first use and keeps it in Tag for later bindings.
                if (step.Tag is not CmeTrackerSurveyViewHolder holder)
                {
                    step.Tag = holder = new CmeTrackerSurveyViewHolder(step);
                }
                // True for the first row after the activities, the survey; false for the last row,
                // the certificate.
                holder.UpdateData(viewModel, position == items.Count);
                return step;
            }

            /// <summary>
            /// An activity's row: what it was about, its date and the CME it earned.
            /// </summary>
            private static TrackerItemViewModel Activity(PoclActivityItem item) => new TrackerItemViewModel
            {
                Title = item switch
                {
                    CaseVotedActivityItem x => x.CaseTitle,
                    CaseVoteWithEvidenceActivityItem x => x.CaseTitle,
                    CommentWithEvidenceActivityItem x => x.TargetTitle,
                    EvidenceVotedActivityItem x => x.Evidence?.Title,
                    _ => null,
                },
                Subtitle = $"{item.Date:d}",
                Percent = $"{item.CmePoints:0.##} CME",
                ActionButton = TrackerItemViewModel.ActionButtonType.Nothing,
            };
        }
    }
}
