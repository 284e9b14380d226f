/*
 * The sponsor's videos tab: it takes its view model from the parent SponsorViewFragment and places
 * a VideoCollectionFragment, given that model's Videos, inside a single frame.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Sponsors;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Video;

namespace Nornetix.UI.Droid.Features.Sponsors;

/// <summary>
/// The sponsor's videos, as the cases tab shows its cases: a video list placed in this tab's frame.
/// </summary>
public class VideosTabFragment : BaseViewModelFragment2<VideosTabViewModel>
{
    public override VideosTabViewModel? GetModelInstance()
    {
        // Requires this fragment to be a child of SponsorViewFragment whose ViewModel is already
        // set; otherwise the cast or the access throws.
        return ((SponsorViewFragment) ParentFragment!).ViewModel!.VideosTab;
    }

    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // The child is set up in OnCreate, before OnCreateView returns the frame whose
        // Resource.Id.container the child's view is placed into.
        ChildFragmentManager
            .SetFragment<VideoCollectionFragment>(Resource.Id.container, false)
            .SetCollection(ViewModel.Videos);
    }

    public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        return new FrameLayout(Context!)
        {
            Id = Resource.Id.container
        };
    }
}
