/*
 * Event polls screen: a plain container view hosts a poll listing child fragment, with an event
 * banner as its header. OnCreate puts the child fragment into the container id and gives it the
 * listing. OnCreateView supplies a container with that id. OnViewCreated adds the banner and keeps
 * it in step with the view model's Event.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Features.Polls;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Events;

[NavigatableFragment(typeof(EventPollsViewModel))]
public class PollsViewFragment : BaseViewModelFragment2<EventPollsViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();
    
    private TopBannerView? banner;
    private PollListingFragment? content;

    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        content = ChildFragmentManager.SetFragment<PollListingFragment>(Resource.Id.container, false);
        content!.SetListing(ViewModel.Listing);
    }
    
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle? savedInstanceState)
    {
        return new RelativeLayout(Context)
        {
            Id = Resource.Id.container,
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
        };
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        // content was set in OnCreate, which runs before OnViewCreated. A new banner is made each
        // time the view is created, and its Event subscription is tied to ViewScope.
        content!.SetHeader(banner = new TopBannerView(Context!));

        ViewModel.ObserveProperty(m => m.Event).Subscribe(banner.SetEvent).InScopeOf(ViewScope);
    }
}
