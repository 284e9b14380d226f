using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Videos;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Video;

namespace Nornetix.UI.Droid.Features.Videos;

/// <summary>
/// A technique guide skill's videos, paged in a child collection fragment as VideoListingFragment
/// hosts a listing's (the model is no VideoListingViewModel); a row opens its video.
/// </summary>
[NavigatableFragment(typeof(TgSkillVideoViewModel))]
public class TgSkillVideoFragment : BaseViewModelFragment2<TgSkillVideoViewModel>, INavigationItemHost
{
    VideoCollectionFragment content;

    public NavigationItem NavigationItem { get; } = new() { Title = Localizer.Localize("TGActionVideo") };

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        content = ChildFragmentManager.SetFragment<VideoCollectionFragment>(Resource.Id.container, false);
        content.SetCollection(ViewModel.AllVideos);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return new RelativeLayout(container.Context) { Id = Resource.Id.container };
    }
}
