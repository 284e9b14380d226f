using Android.App;
using Android.Content.PM;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Videos;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Adapters.Video;

namespace Nornetix.UI.Droid.Features.Videos;

/// <summary>
/// A speciality's videos, as the cases dashboard shows its cases: the Recent/Popular segments over
/// the video cards, paged as the list scrolls and refreshed by a pull; a card opens its video.
/// </summary>
[Activity(Label = "VideoDashboardActivity", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
[NavigatableActivity(typeof(VideoDashboardViewModel))]
public class VideoDashboardActivity : BaseInfiniteDashboardActivity<VideoDashboardViewModel, VideoBrief, VideoViewHolder>
{
    protected override InfiniteCollectionEx<VideoBrief> infiniteCollection => ViewModel.Videos;
    protected override int layoutId => Resource.Layout.VideoItems_Layout;

    protected override int GetSelectedSegmentIndex() => System.Array.IndexOf(ViewModel.Modes, ViewModel.Mode);

    /// <summary>
    /// The views are looked up before the base OnCreate, which relies on them.
    /// </summary>
    protected override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
        SetContentView(Resource.Layout.screen_case_list);
        swipeContainer = FindViewById<SwipeRefreshLayout>(Resource.Id.swipeContainer);
        swipeContainer.Enabled = true;
        swipeContainer.SetColorSchemeResources(Resource.Color.colorAccent);
        // The cases dashboard's segments: one per Modes entry, in ContentOrder's order.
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
        CustomToolbar.Title = Localizer.Localize("Videos");
    }

    protected override void BindEvents()
    {
        base.BindEvents();
        ViewModel.Videos.Refresh.End += Refresh_End;
    }

    protected override void UnBindEvents()
    {
        base.UnBindEvents();
        ViewModel.Videos.Refresh.End -= Refresh_End;
    }

    private void Refresh_End(object sender, AsyncOperationArgs e)
    {
        swipeContainer.Refreshing = false;
    }

    protected override void OnDestroy()
    {
        UnBindEvents();
        base.OnDestroy();
    }

    protected override void UpdateOrderMode(int order)
    {
        ViewModel.Mode = (ContentOrder)order;
    }

    protected override void RefreshList()
    {
        ViewModel.Videos.Refresh.Run(false);
    }

    /// <summary>
    /// The card's own click opens the video (VideoViewHolder), so the row click adds nothing.
    /// </summary>
    protected override void ListItemClick(int position)
    {
    }
}
