/*
 * Builds the activity feed with pull to refresh: a full-size list wrapped by MakeRefreshable, an
 * adapter fed by the view model's Activity collection, and a binding that links the pull gesture
 * to Activity.Refresh. The adapter makes one Holder per recycled row. Each Holder owns a
 * DashboardViewHolder card and a set of subscriptions that is renewed on every bind. OnDestroyView
 * ends the adapter before the base teardown.
 */
using System.Reactive.Disposables;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Nornetix.Core.BusinessLogic.Activity;
using Nornetix.Core.Presentation.Activity;
using Nornetix.UI.Droid.Adapters.Dashboard;
using Nornetix.UI.Droid.BindingHelpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Home
{
    /// <summary>
    /// The home dashboard: the site's activity feed, paged as the list scrolls and refreshed by a
    /// pull; each card (DashboardViewHolder) opens what it links to.
    /// </summary>
    [NavigatableFragment(typeof(ActivityViewModel))]
    public class ActivityFragment : BaseViewModelFragment2<ActivityViewModel>, INavigationItemHost
    {
        private RecyclerView recyclerView;
        private SwipeRefreshLayout refreshLayout;
        private Adapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            recyclerView = new RecyclerView(container.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };
            recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context));
            adapter = new Adapter(ViewModel);
            recyclerView.SetAdapter(adapter);

            // The list goes inside the refresh layout; that layout is what the binding below
            // drives and what gets returned, wrapped again.
            refreshLayout = recyclerView.MakeRefreshable();
            return refreshLayout.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Bindings.Add(new RefreshLayoutBinding(refreshLayout, ViewModel.Activity.Refresh));
        }

        public override void OnDestroyView()
        {
            // A new adapter is made with each view, so the one belonging to this view is ended
            // here.
            adapter.Destroy();
            base.OnDestroyView();
        }

        private class Adapter : InfiniteCollectionAdapter<ActivityItem>
        {
            private readonly ActivityViewModel viewModel;

            /// <summary>
            /// The base class receives Activity, the paged collection; OnBindItemViewHolder reads
            /// its Items by position.
            /// </summary>
            public Adapter(ActivityViewModel viewModel) : base(viewModel.Activity)
            {
                this.viewModel = viewModel;
            }

            protected override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_activity_feed, parent, false);
                return new Holder(view, viewModel);
            }

            protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                ((Holder)holder).Bind(Collection.Items[position]);
            }
        }

        /// <summary>
        /// A card's subscriptions (its polls) last until it shows another item.
        /// </summary>
        private class Holder : RecyclerView.ViewHolder
        {
            private readonly DashboardViewHolder card;
            private CompositeDisposable subscriptions = new CompositeDisposable();

            public Holder(View itemView, ActivityViewModel viewModel) : base(itemView)
            {
                // CommentActions comes from the view model, so every card uses the same comment
                // actions object.
                card = new DashboardViewHolder(itemView) { CommentActions = viewModel.CommentActions };
            }

            public void Bind(ActivityItem item)
            {
                // Disposing the old set ends the previous item's subscriptions, so a recycled card
                // stops reacting to what it showed before. A disposed CompositeDisposable cannot
                // hold new subscriptions, hence the new one.
                subscriptions.Dispose();
                subscriptions = new CompositeDisposable();
                card.UpdateData(item, subscriptions);
            }
        }
    }
}
