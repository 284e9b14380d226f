/*
 * Abstract base for screens that list a view model's videos: OnCreate puts a
 * VideoCollectionFragment under Resource.Id.container, and OnCreateView returns an empty
 * RelativeLayout with that id to host it.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Videos;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Video;
using Nornetix.UI.Droid.Fragments;

namespace Nornetix.UI.Droid.Features.Videos;

public abstract class VideoListingFragment<T> : BaseViewModelFragment2<T>
    where T : VideoListingViewModel
{
    VideoCollectionFragment content;

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // content is set here, so SetHeader and SetFooter work only after OnCreate.
        content = ChildFragmentManager.SetFragment<VideoCollectionFragment>(Resource.Id.container, false);
        content.SetCollection(ViewModel.VideoCollection);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return new RelativeLayout(container.Context) { Id = Resource.Id.container };
    }

    public void SetHeader(View header)
    {
        content.SetHeader(header);
    }

    public void SetFooter(View footer)
    {
        content.SetFooter(footer);
    }
}
