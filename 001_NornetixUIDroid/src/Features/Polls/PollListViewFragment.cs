/*
 * Shows the poll list by putting a PollListingFragment inside an otherwise empty, full-size
 * container and giving it the view model's Listing. OnCreate places the child fragment by the id
 * Resource.Id.fragment, and OnCreateView gives that same id to the layout it returns, so the two
 * must stay equal.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Polls;

/// <summary>
/// Fragment to show the list of polls.
/// </summary>
[NavigatableFragment(typeof(PollListViewModel), HostInActivity = true)]
public class PollListViewFragment : BaseViewModelFragment2<PollListViewModel>, INavigationItemHost
{
    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Attach a listing fragment and set the listing information
        ChildFragmentManager.SetFragment<PollListingFragment>(Resource.Id.fragment)
            .SetListing(this.ViewModel.Listing);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        // The id must match the container id used in OnCreate; MatchParent in both directions lets
        // the listing fill this fragment's area.
        return new RelativeLayout(Context) { Id = Resource.Id.fragment, LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
    }

    /// <summary>
    /// Each instance keeps its own default NavigationItem to satisfy INavigationItemHost.
    /// </summary>
    public NavigationItem NavigationItem { get; } = new NavigationItem();
}
