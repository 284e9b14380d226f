/*
 * Shows the sponsor's courses tab as a scrolling tree of groups and events. OnCreate wraps the
 * listing's items in a TreeBridge, and the adapter renders the bridge's tree. The bridge's
 * OnTreeUpdated callback refreshes the adapter, which exists only between OnCreateView and
 * OnDestroyView. Scrolling drives paging of the listing, and a binding on its load-more state
 * updates the loading display. The bridge lives for the whole fragment and is disposed in
 * OnDestroy.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Sponsors;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Helpers;
using GroupsListingViewModel = Nornetix.Core.Presentation.Groups.GroupsListingViewModel;

namespace Nornetix.UI.Droid.Features.Sponsors;

public class CoursesTabFragment : BaseViewModelFragment2<CoursesTabViewModel>
{
    private RecyclerView? recyclerView;
    private GroupsListingViewFragment.Adapter? adapter;

    private GroupsListingViewModel.TreeBridge bridge;
    private Tree data;
    
    public override CoursesTabViewModel? GetModelInstance()
    {
        return ((SponsorViewFragment) ParentFragment!).ViewModel!.CoursesTab;
    }
    
    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // The bridge is created once per fragment instance rather than per view, so the tree
        // survives view recreation. The null-conditional call skips refreshes while no view
        // exists.
        bridge = new GroupsListingViewModel.TreeBridge(ViewModel.Listing.Items)
        {
            OnTreeUpdated = () => adapter?.NotifyDataSetChanged()
        };

        data = bridge.Tree;
    }

    public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        recyclerView = new RecyclerView(Context!);
        recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
        recyclerView.HasFixedSize = true;
        // Paging is driven by scroll position on the shared Listing, so reaching the end loads
        // more items into the bridge's source.
        recyclerView.AddOnScrollListener(new InfiniteCollectionScrollListener(ViewModel.Listing));
        adapter = new GroupsListingViewFragment.Adapter()
        {
            OnEventClick = ViewModel.ViewEventCommand.Execute,
            OnGroupClick = ViewModel.ViewGroupCommand.Execute
        };
        adapter.SetTree(data);
        recyclerView.SetAdapter(adapter);
        return recyclerView.MakeFrame();
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // Re-evaluates the main loading display each time the listing's LoadMore state changes.
        Bindings.Add(this.SetBinding(() => ViewModel.Listing.LoadMore.State)
            .WhenSourceChanges(() => View!.ShowMainLoadingOf(ViewModel.Listing)));
    }

    public override void OnDestroyView()
    {
        // Clearing the adapter makes OnTreeUpdated a no-op until a new view builds a fresh
        // adapter.
        adapter = null;
        base.OnDestroyView();
    }

    public override void OnDestroy()
    {
        bridge.Dispose();
        base.OnDestroy();
    }
}
