/*
 * Shows a study plan's home screen as a single vertical RecyclerView built in code, with no layout
 * file. The view model's `MenuTree` is pushed into the adapter each time it changes, and the
 * `Load` state drives the fragment view's loading display. The nested adapter adds one node type
 * to the generic menu: nodes whose view type equals `StudyPlanOverview` get a summary holder that
 * binds the node's `ProgressOverviewModel`. Every other node falls through to the base menu
 * adapter.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Menus;

namespace Nornetix.UI.Droid.Features.StudyPlans
{
	/// <summary>
	/// A study plan's home: its progress summary, then the Activities menu (Today, Calendar, List).
	/// </summary>
	[NavigatableFragment(typeof(StudyPlanHomeViewModel), HostInActivity = true)]
	public class StudyPlanHomeFragment : BaseViewModelFragment2<StudyPlanHomeViewModel>, INavigationItemHost
	{
		private RecyclerView recyclerView;
		/// <summary>
		/// Kept as a field so the MenuTree binding can hand new trees to the same adapter the list
		/// was given.
		/// </summary>
		private Adapter adapter;

		public NavigationItem NavigationItem { get; } = new();

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			recyclerView = new RecyclerView(container.Context)
			{
				LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
					ViewGroup.LayoutParams.MatchParent),
			};
			recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context, LinearLayoutManager.Vertical, false));
			// The adapter is set before any tree arrives; the tree comes later, through the
			// binding in OnViewCreated.
			recyclerView.SetAdapter(adapter = new Adapter());

			return recyclerView.MakeRelative();
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			Bindings.Add(
				this.SetBinding(() => ViewModel.Load.State)
					.WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
				this.SetBinding(() => ViewModel.MenuTree)
					.WhenSourceChanges(() => adapter.SetTree(ViewModel.MenuTree)));
		}

		/// <summary>
		/// The menu's headers and items, and the plan's overview node drawn by its summary holder.
		/// </summary>
		private class Adapter : GenericMenuAdapter
		{
			/// <summary>
			/// Only the overview view type is handled here; headers and items keep the base
			/// adapter's holders.
			/// </summary>
			public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType) =>
				viewType == StudyPlanHomeViewModel.StudyPlanOverview
					? StudyPlanOverviewHolder.Create(parent)
					: base.OnCreateNodeViewHolder(parent, viewType);

			public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
			{
				// Dispatch goes by holder type rather than view type, so only the holder created
				// above reads the node's data as ProgressOverviewModel.
				if (holder is StudyPlanOverviewHolder overview)
					overview.Bind(node.GetData<ProgressOverviewModel>());
				else
					base.OnBindNodeViewHolder(holder, node);
			}
		}
	}
}
