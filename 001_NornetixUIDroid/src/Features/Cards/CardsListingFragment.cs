using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cards;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Features.Cards;

/// <summary>
/// Cards from a server link, paged as the list scrolls; a tapped card opens on its own.
/// </summary>
[NavigatableFragment(typeof(CardsListingViewModel), HostInActivity = true)]
public class CardsListingFragment : BaseViewModelFragment2<CardsListingViewModel>, INavigationItemHost
{
    private CardsCollectionFragment content;

    public NavigationItem NavigationItem { get; } = new();

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // The collection fragment targets the container id that OnCreateView gives its root.
        content = ChildFragmentManager.SetFragment<CardsCollectionFragment>(Resource.Id.fragment_container, false);
        content.SetCollection(ViewModel.Cards);
        content.SetItemClick(ViewModel.ShowCard);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return new RelativeLayout(container.Context) { Id = Resource.Id.fragment_container };
    }
}
