/*
 * Builds the notifications screen in code: a settings button stacked above a pull-to-refresh list
 * that takes the rest of the height. The list's adapter pages through the view model's
 * Notifications collection. Each recycled row hands its binding to a PassNotificationViewHolder
 * built with the activity and view model. The refresh gesture is bound to the collection's Refresh
 * once the view exists, and the adapter is destroyed before the base tears the view down.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Notifications;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.BindingHelpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Notifications
{
    /// <summary>
    /// The user's notifications, paged as the list scrolls and refreshed by a pull; a row
    /// (item_notification, PassNotificationViewHolder) is marked read when tapped, and its swipe
    /// actions mark it read or delete it. Settings opens the notifications' settings.
    /// </summary>
    [NavigatableFragment(typeof(NotificationsViewModel))]
    public class NotificationsFragment : BaseViewModelFragment2<NotificationsViewModel>, INavigationItemHost
    {
        private RecyclerView recyclerView;
        private SwipeRefreshLayout refreshLayout;
        /// <summary>
        /// Kept so OnDestroyView can destroy the same adapter that OnCreateView attached.
        /// </summary>
        private Adapter adapter;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            recyclerView = new RecyclerView(container.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };
            recyclerView.SetLayoutManager(new LinearLayoutManager(container.Context));
            adapter = new Adapter(this);
            recyclerView.SetAdapter(adapter);

            // Only the returned refresh layout is added to the root below, so the list is always
            // shown through it.
            refreshLayout = recyclerView.MakeRefreshable();

            var root = new LinearLayout(container.Context) { Orientation = Orientation.Vertical };
            var settings = new Button(container.Context) { Text = GetString(Resource.String.notifications_settings) };
            settings.Click += (_, _) => ObjectFactory.Instance.Get<INavigationService>().ShowNotificationsSettings();
            root.AddView(settings);
            // Height 0 with weight 1 gives the refresh layout all the vertical space left after
            // the button.
            root.AddView(refreshLayout, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));
            return root.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Bound here rather than in OnCreateView because the base OnViewCreated runs first,
            // and refreshLayout already exists by then.
            Bindings.Add(new RefreshLayoutBinding(refreshLayout, ViewModel.Notifications.Refresh));
        }

        public override void OnDestroyView()
        {
            // Destroyed before the base teardown; a fresh adapter is made on the next
            // OnCreateView.
            adapter.Destroy();
            base.OnDestroyView();
        }

        private class Adapter : InfiniteCollectionAdapter<NotificationInfo>
        {
            private readonly NotificationsFragment fragment;

            /// <summary>
            /// Reads fragment.ViewModel while it is being built, so the fragment's view model must
            /// already be set, as it is when OnCreateView runs.
            /// </summary>
            public Adapter(NotificationsFragment fragment) : base(fragment.ViewModel.Notifications)
            {
                this.fragment = fragment;
            }

            protected override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_notification, parent, false);
                // Each view holder owns one PassNotificationViewHolder for its whole life, so that
                // row object is reused across positions.
                return new Holder(view, new PassNotificationViewHolder(fragment.Activity, fragment.ViewModel));
            }

            /// <summary>
            /// A rebind only feeds the item at this position into the existing row object; the
            /// position indexes Collection.Items directly.
            /// </summary>
            protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                ((Holder)holder).Row.UpdateData(Collection.Items[position]);
            }
        }

        private class Holder : RecyclerView.ViewHolder
        {
            /// <summary>
            /// Initialize runs once per inflated view, before any UpdateData call on the row.
            /// </summary>
            public Holder(View itemView, NotificationViewHolder row) : base(itemView)
            {
                Row = row;
                Row.Initialize(itemView);
            }

            public NotificationViewHolder Row { get; }
        }
    }
}
