/*
 * Lists a specialty's podcast episodes under a segmented control and pages more in as the list
 * scrolls. The segments write the chosen index back to the view model. The list's adapter renders
 * the view model's Items collection through PodcastItemViewHolder, and a tap indexes that same
 * collection, so row positions and items must stay aligned. Each row holder gets the view model as
 * Listing, asks it for its episode's playback, and relabels its button whenever that playback's
 * Playing changes. Handlers attached in OnCreateView are detached in OnDestroyView.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Sponsors;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Podcasts;

/// <summary>
/// A specialty's podcasts: the Recent/Popular segments, the episodes (each row plays in place
/// through its playback), the next page when the last row shows, and the episode's screen on a tap.
/// </summary>
[NavigatableFragment(typeof(PodcastDashboardViewModel))]
public class PodcastDashboardFragment : BaseViewModelFragment2<PodcastDashboardViewModel>, INavigationItemHost
{
    private SegmentedControl segments = null!;
    private ListView list = null!;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        var view = inflater.Inflate(Resource.Layout.fragment_podcast_dashboard, container, false)!;
        segments = view.FindViewById<SegmentedControl>(Resource.Id.podcast_segments)!;
        segments.SetSegments(ViewModel.Segments);
        // The current selection is restored before the handler is attached, so restoring it does
        // not write back to the view model.
        segments.SelectedIndex = ViewModel.SelectedSegmentIndex;
        segments.CheckedChange += Segments_CheckedChange;

        list = view.FindViewById<ListView>(Resource.Id.podcast_list)!;
        // initHolder gives every new holder the view model, and UpdateData needs it to fetch the
        // episode's playback.
        list.Adapter = new DynamicCollectionAdapter<PodcastListItem, PodcastItemViewHolder>(
            ViewModel.Podcasts.Items, Resource.Layout.item_podcast, initHolder: holder => holder.Listing = ViewModel);
        list.ItemClick += List_ItemClick;
        list.Scroll += List_Scroll;
        return view;
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // The main loading indicator follows the state of the page-loading command.
        Bindings.Add(this.SetBinding(() => ViewModel.Podcasts.LoadMore.State)
            .WhenSourceChanges(() => View!.ShowMainLoadingOf(ViewModel.Podcasts)));
    }

    public override void OnDestroyView()
    {
        segments.CheckedChange -= Segments_CheckedChange;
        list.ItemClick -= List_ItemClick;
        list.Scroll -= List_Scroll;
        base.OnDestroyView();
    }

    private void Segments_CheckedChange(object? sender, RadioGroup.CheckedChangeEventArgs e)
    {
        ViewModel.SelectedSegmentIndex = segments.SelectedIndex;
    }

    private void List_ItemClick(object? sender, AdapterView.ItemClickEventArgs e)
    {
        // Position indexes the same Items collection the adapter renders, so it picks out the
        // tapped episode.
        ViewModel.ShowPodcast(ViewModel.Podcasts.Items[e.Position]);
    }

    private void List_Scroll(object? sender, AbsListView.ScrollEventArgs e)
    {
        // This is true when the last row is on screen. For example, with the first visible row at
        // 10, 5 rows visible and 15 in all, 10 + 5 == 15 asks for the next page. HasMore stops the
        // requests after the last page.
        if (ViewModel.Podcasts.HasMore && e.FirstVisibleItem + e.VisibleItemCount == e.TotalItemCount)
        {
            // Scroll events keep arriving while the end of the list is visible, so a page that is
            // already loading is not started again.
            ViewModel.Podcasts.LoadMore.ExecuteIfNotRunning();
        }
    }

    /// <summary>
    /// An episode's row: title, path and length, and the listen button playing or pausing it in
    /// place; the button reads Pause while the episode plays.
    /// </summary>
    private class PodcastItemViewHolder : Java.Lang.Object, IViewHolder<PodcastListItem>
    {
        private TextView title = null!;
        private TextView path = null!;
        private TextView duration = null!;
        private Button listen = null!;
        /// <summary>
        /// Holds the playback of the episode bound last. It is null until the first UpdateData,
        /// which the null check in the click handler covers.
        /// </summary>
        private PodcastPlayback? playback;

        public PodcastDashboardViewModel Listing { get; set; } = null!;

        public void Initialize(View view)
        {
            title = view.FindViewById<TextView>(Resource.Id.podcast_title)!;
            path = view.FindViewById<TextView>(Resource.Id.podcast_path)!;
            duration = view.FindViewById<TextView>(Resource.Id.podcast_duration)!;
            listen = view.FindViewById<Button>(Resource.Id.podcast_listen)!;
            // Read at tap time, so the button follows the episode bound last.
            listen.Click += (sender, args) => playback?.Toggle();
        }

        public void UpdateData(PodcastListItem model)
        {
            title.Text = model.Title;
            path.Text = model.Path;
            duration.Text = MediaDuration.Format(model.Duration);

            // A holder is reused for other episodes, so it leaves the previous playback's events
            // before joining the new one. Otherwise an earlier episode's Playing changes would
            // relabel this row.
            if (playback != null)
            {
                playback.PropertyChanged -= Playback_PropertyChanged;
            }
            playback = Listing.GetPlaybackFor(model);
            playback.PropertyChanged += Playback_PropertyChanged;
            // The label is set right away, since the new playback may already be playing.
            UpdatePlayingState();
        }

        private void Playback_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Playing affects the label; other property changes are ignored.
            if (e.PropertyName == nameof(PodcastPlayback.Playing))
            {
                UpdatePlayingState();
            }
        }

        private void UpdatePlayingState()
        {
            listen.SetText(playback!.Playing ? Resource.String.podcast_pause : Resource.String.podcast_listen);
        }
    }
}
