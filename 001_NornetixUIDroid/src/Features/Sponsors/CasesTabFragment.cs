/*
 * Hosts the sponsor's cases tab, taking its view model from the parent SponsorViewFragment.
 * OnCreate places a CasesCollectionFragment bound to the tab's Cases collection into the
 * container, and OnCreateView supplies that container as a plain FrameLayout.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Sponsors;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Fragments.Case;

namespace Nornetix.UI.Droid.Features.Sponsors;

public class CasesTabFragment : BaseViewModelFragment2<CasesTabViewModel>
{
    public override CasesTabViewModel? GetModelInstance()
    {
        // The unchecked cast requires this fragment to be a child of a SponsorViewFragment whose
        // ViewModel is already set.
        return ((SponsorViewFragment) ParentFragment!).ViewModel!.CasesTab;
    }

    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        ChildFragmentManager
            .SetFragment<CasesCollectionFragment>(Resource.Id.container, false)
            .SetCollection(ViewModel.Cases);
    }

    public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        return new FrameLayout(Context!)
        {
            Id = Resource.Id.container
        };
    }
}
