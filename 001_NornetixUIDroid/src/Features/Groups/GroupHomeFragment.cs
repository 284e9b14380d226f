/*
 * Builds a full-size vertical list and fills it from the view model's menu tree, with one extra
 * row kind for the study plan's progress. The list is made in OnCreateView and its adapter in
 * OnViewCreated. Two bindings then show the load state and hand each new MenuTree to the adapter.
 * The nested adapter handles only the StudyPlanOverview view type itself and passes every other
 * row to GenericMenuAdapter.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Groups;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.StudyPlans;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Menus;

namespace Nornetix.UI.Droid.Features.Groups;

/// <summary>
/// A group's home: the study plan's progress, then one section per category of the group's
/// resources, each item opening what it links to.
/// </summary>
[NavigatableFragment(typeof(GroupHomeViewModel))]
public class GroupHomeFragment : BaseViewModelFragment2<GroupHomeViewModel>, INavigationItemHost
{
    private RecyclerView recyclerView;
    private GroupHomeMenuAdapter adapter;

    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        recyclerView = new RecyclerView(container.Context)
        {
            Id = Resource.Id.group_home_menu,
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent),
        };
        recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context, LinearLayoutManager.Vertical, false));

        return recyclerView.MakeRelative();
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // The adapter starts empty; it gets rows only when the MenuTree binding below passes it a
        // tree.
        recyclerView.SetAdapter(adapter = new GroupHomeMenuAdapter());

        Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
            .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));

        // Each time MenuTree changes, the whole tree is handed over again rather than patched.
        Bindings.Add(this.SetBinding(() => ViewModel.MenuTree)
            .WhenSourceChanges(() => adapter.SetTree(ViewModel.MenuTree)));
    }

    /// <summary>
    /// The menu's headers and items, and the study plan's progress on top.
    /// </summary>
    private class GroupHomeMenuAdapter : GenericMenuAdapter
    {
        public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType) =>
            viewType == GroupHomeViewModel.StudyPlanOverview
                ? StudyPlanOverviewHolder.Create(parent)
                : base.OnCreateNodeViewHolder(parent, viewType);

        public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
        {
            // Holders are told apart by type, matching the view type chosen in
            // OnCreateNodeViewHolder. The overview row reads its node's data as
            // ProgressOverviewModel and skips the base binding.
            if (holder is StudyPlanOverviewHolder overview)
            {
                overview.Bind(node.GetData<ProgressOverviewModel>());
                return;
            }

            base.OnBindNodeViewHolder(holder, node);
        }
    }
}
