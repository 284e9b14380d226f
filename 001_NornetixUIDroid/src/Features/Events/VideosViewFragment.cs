/*
 * Event video listing with an event banner above the list. OnViewCreated makes a new banner for
 * each view, sets it as the listing header and feeds it the view model's Event for as long as
 * ViewScope lasts.
 */
using Android.OS;
using Android.Views;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Features.Videos;

namespace Nornetix.UI.Droid.Features.Events;

[NavigatableFragment(typeof(EventVideosViewModel))]
public class VideosViewFragment : VideoListingFragment<EventVideosViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();

    private TopBannerView? banner;
    
    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        SetHeader(banner = new TopBannerView(Context!));
        ViewModel.ObserveProperty(m => m.Event).Subscribe(banner.SetEvent).InScopeOf(ViewScope);
    }
}
