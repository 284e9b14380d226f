/*
 * Shows a segmented selector above a paged tree list and keeps both in step with
 * GroupsListingViewModel. A TreeBridge built in OnCreate turns the listing's items into a tree and
 * calls back on each update, which becomes a full redraw of whichever adapter exists. The selector
 * and SelectedSegmentIndex mirror each other: bindings push the segments and the index into the
 * control, and the CheckedChange handler pushes the user's choice back. Row taps go through the
 * adapter's two callbacks to the view model's commands.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Groups;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Listing;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups
{
    /// <summary>
    /// Listing of a group class or of the events: a segment selector over a paged list of groups,
    /// events and event connections (each connection a header with its events below it).
    /// </summary>
    [NavigatableFragment(typeof(GroupClassListingViewModel))]
    [NavigatableFragment(typeof(EventsListingViewModel))]
    public class GroupsListingViewFragment : BaseViewModelFragment2<GroupsListingViewModel>, INavigationItemHost
    {
        private SegmentedControl selector;
        private RecyclerView recyclerView;
        private Adapter adapter;

        /// <summary>
        /// Made in OnCreate and disposed in OnDestroy, so the tree outlasts the view.
        /// </summary>
        private GroupsListingViewModel.TreeBridge bridge;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The callback reads the adapter field at the moment it fires, so it reaches the
            // current view's adapter, or nothing while no view exists.
            bridge = new GroupsListingViewModel.TreeBridge(ViewModel.Listing.Items)
            {
                OnTreeUpdated = () => adapter?.NotifyDataSetChanged()
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

            selector = new SegmentedControl(Context);
            selector.TintColor = Android.Graphics.Color.ParseColor(Core.Presentation.Common.UITheme.ColorSchema.StateSwitchBackground);
            root.AddView(selector, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            recyclerView = new RecyclerView(Context);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.HasFixedSize = true;
            // Scrolling near the end asks the listing for its next page.
            recyclerView.AddOnScrollListener(new InfiniteCollectionScrollListener(ViewModel.Listing));
            adapter = new Adapter
            {
                OnEventClick = ViewModel.ViewEventCommand.Execute,
                OnGroupClick = ViewModel.ViewGroupCommand.Execute
            };
            // The tree is set on each new adapter only once; after that, changes reach the list
            // only through the OnTreeUpdated callback.
            adapter.SetTree(bridge.Tree);
            recyclerView.SetAdapter(adapter);
            // A height of 0 with a weight of 1 lets the list take all the height left below the
            // selector.
            root.AddView(recyclerView, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));

            return root.MakeRelative();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(new Binding[]
            {
                this.SetBinding(() => ViewModel.Load.State)
                    .WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)),
                this.SetBinding(() => ViewModel.Segments)
                    .WhenSourceChanges(() =>
                    {
                        selector.SetSegments(ViewModel.Segments);
                        // One segment or none leaves nothing to choose.
                        selector.SetVisibleOrGone(ViewModel.Segments.Length > 1);
                    }),
                this.SetBinding(() => ViewModel.SelectedSegmentIndex)
                    .WhenSourceChanges(() => selector.SelectedIndex = ViewModel.SelectedSegmentIndex)
            });

            selector.CheckedChange += Selector_CheckedChange;
        }

        private void Selector_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // Copies the control's index as it stands into the view model.
            ViewModel.SelectedSegmentIndex = selector.SelectedIndex;
        }

        public override void OnDestroyView()
        {
            selector.CheckedChange -= Selector_CheckedChange;
            // Tree updates arriving between views find no adapter.
            adapter = null;
            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            bridge.Dispose();
            base.OnDestroy();
        }

        /// <summary>
        /// Rows of the listing tree: groups, events, event connection headers and the events of a
        /// connection (shown as cards under their header).
        /// </summary>
        public class Adapter : TreeAdapter
        {
            /// <summary>
            /// Events under a connection get this separate view type so they can use the card
            /// layout. Every other node uses its own NodeType as its view type.
            /// </summary>
            private const int ConnectedEventViewType = -1;

            public Action<EventListItem> OnEventClick { get; set; }

            public Action<GroupListItem> OnGroupClick { get; set; }

            public override int GetNodeViewType(Node node)
            {
                // Example: an Event node whose parent is an EventsConnection returns -1, while the
                // same kind of node at the top level returns (int)ItemType.Event.
                if (node.NodeType == (int)ItemType.Event && node.Parent?.NodeType == (int)ItemType.EventsConnection)
                {
                    return ConnectedEventViewType;
                }

                return node.NodeType;
            }

            public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
            {
                RecyclerView.ViewHolder holder = viewType switch
                {
                    ConnectedEventViewType => ConnectedEventViewHolder.Create(parent),
                    (int)ItemType.EventsConnection => EventsConnectionHeaderViewHolder.Create(parent),
                    (int)ItemType.Event => EventViewHolder.Create(parent),
                    (int)ItemType.Group => GroupViewHolder.Create(parent),
                    _ => throw new NotSupportedException($"No row for node type {viewType}.")
                };

                // The node is read at tap time, so the tap goes to the row's current item.
                holder.ItemView.Click += (sender, args) =>
                {
                    // The RecyclerView gives NoPosition when the row's item is being removed or
                    // the data was just redrawn; the tap is then dropped.
                    var position = holder.BindingAdapterPosition;
                    if (position == RecyclerView.NoPosition)
                        return;

                    // Tree.GetNode maps the flat list position back to its node. Data of any other
                    // type falls through, so only event and group rows respond to taps.
                    switch (Tree.GetNode(position).Data)
                    {
                        case EventListItem item:
                            OnEventClick?.Invoke(item);
                            break;
                        case GroupListItem item:
                            OnGroupClick?.Invoke(item);
                            break;
                    }
                };

                return holder;
            }

            public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
            {
                // Matched on the holder's type. Each case reads the data type of its own row kind,
                // so a holder must only be bound to nodes of the view type it was created for.
                switch (holder)
                {
                    case GroupViewHolder groupHolder:
                        groupHolder.Bind(node.GetData<GroupListItem>());
                        break;
                    case EventsConnectionHeaderViewHolder headerHolder:
                        var connection = node.GetData<EventConnectionListItem>();
                        headerHolder.Thumbnail.SetImageBitmapFromUrlOrDefault(connection.ThumbnailUrl);
                        headerHolder.Title.Text = connection.Title;
                        break;
                    case EventViewHolder eventHolder:
                        var @event = node.GetData<EventListItem>();
                        eventHolder.Thumbnail.SetImageBitmapFromUrlOrDefault(@event.ThumbnailUrl);
                        Bind(@event, eventHolder.Title, eventHolder.State, eventHolder.Date, eventHolder.City);
                        break;
                    case ConnectedEventViewHolder connectedHolder:
                        var card = connectedHolder.Card;
                        Bind(node.GetData<EventListItem>(), card.Title, card.State, card.Date, card.City);
                        break;
                }
            }

            /// <summary>
            /// Shared by plain event rows and connection cards. The state reads Live if the event
            /// is live now, otherwise Upcoming if it is upcoming, otherwise empty; Live is checked
            /// first, so an event that is both shows Live. The date shows a short month name, a
            /// two-digit day and a four-digit year in the current culture.
            /// </summary>
            private static void Bind(EventListItem @event, TextView title, TextView state, TextView date, TextView city)
            {
                title.Text = @event.Name;
                state.Text = @event.IsLive(DateTimeOffset.Now) ? "Live" : @event.IsUpcoming(DateTime.Now) ? "Upcoming" : string.Empty;
                date.Text = @event.StartDate.ToString("MMM dd, yyyy");
                city.Text = @event.City;
            }
        }
    }
}
