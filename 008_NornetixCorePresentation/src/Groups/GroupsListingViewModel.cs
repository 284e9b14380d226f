/*
 * Base class for screens that list the groups and events of one group class, split into segments.
 * A subclass supplies the class through GetGroupClass. Load fetches it once, publishes the segment
 * titles, fills in Title if none is set, and picks a starting segment. Changing the selected
 * segment reloads Listing, which pages items from that segment's Href. TreeBridge turns listing
 * items into tree nodes by item type, and the two commands open a group home or an event.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Groups
{
    public abstract class GroupsListingViewModel : ViewModel, IScreen, ITrackable, ITitleProvider
    {
        public class TreeBridge : DynamicCollectionTreeBridge<GroupListingItem>
        {
            public TreeBridge(IDynamicCollection<GroupListingItem> collection) : base(collection)
            {
            }

            /// <summary>
            /// An events connection becomes one expanded node with a child node per event; single
            /// events and groups become one leaf node each. Any other item type yields null.
            /// </summary>
            protected override Node? Transform(GroupListingItem item)
            {
                if (item.Type == ItemType.EventsConnection)
                {
                    var node = new Node { NodeType = (int)ItemType.EventsConnection, Data = item.EventConnection, Expanded = true };
                    foreach (var @event in item.EventConnection!.Events)
                    {
                        node.Children.AddNode(new Node { NodeType = (int)ItemType.Event, Data = @event });
                    }

                    return node;
                }
                else if (item.Type == ItemType.Event)
                {
                    return new Node { NodeType = (int)ItemType.Event, Data = item.Event };
                }
                else if (item.Type == ItemType.Group)
                {
                    return new Node { NodeType = (int)ItemType.Group, Data = item.Group };
                }

                return null;
            }
        }
        
        /// <summary>
        /// Null until Load completes. It both gates the listing and prevents Load from fetching the
        /// class a second time.
        /// </summary>
        private GroupClass? grouping;
        private string? title;

        protected abstract Task<GroupClass> GetGroupClass(CancellationToken ct);

        private string[] segments = Array.Empty<string>();
        /// <summary>
        /// Starts at -1, so selecting a valid segment after the first load counts as a change and
        /// triggers a reload.
        /// </summary>
        private int selectedSegmentIndex = -1;

        public GroupsListingViewModel(IApiService api, INavigationService navigation)
        {
            Load = new AsyncOperation(async ct =>
            {
                // Once the class is loaded, later Load runs return immediately, so the class is
                // fetched at most once per instance.
                if (grouping is not null)
                {
                    return;
                }
                
                var group = await GetGroupClass(ct);
                grouping = group;
                // A title already set by a subclass is kept; only a null title takes the class
                // name.
                Title ??= grouping.Name;

                var items = new List<string>();
                items.AddRange(grouping.Segments.Select(x => x.Title!));
                Segments = items.ToArray();

                var index = grouping.DefaultSegment;
                // An out-of-range default falls back to the last segment. With 3 segments, a
                // DefaultSegment of 5 or -1 becomes 2. With no segments the index becomes -1,
                // which equals the initial value, so no reload happens and Listing stays empty.
                if (index < 0 || index > grouping.Segments.Count - 1)
                {
                    index = grouping.Segments.Count - 1;
                }

                SelectedSegmentIndex = index;
            });

            Listing = InfiniteCollection.PagedEx<GroupListingItem>(async (options, ct) =>
            {
                // While no class is loaded or no segment is selected, each page request returns an
                // empty result instead of calling the API.
                if (grouping is null)
                {
                    return TakeResult.Empty<GroupListingItem>();
                }

                if (SelectedSegmentIndex < 0 || SelectedSegmentIndex >= grouping.Segments.Count)
                {
                    return TakeResult.Empty<GroupListingItem>();
                }

                // The paging options are forwarded unchanged, together with the selected segment's
                // Href.
                var segment = grouping.Segments[SelectedSegmentIndex ];
                return await api.Groups.List(segment.Href!, options, ct);
            });

            ViewGroupCommand = new RelayCommand<GroupListItem>(item =>
            {
                navigation.ShowGroupHome(new ObjectLink(item.Id, item.GroupName), NavOptions.AnimatedPush());
            }, true);

            ViewEventCommand = new RelayCommand<EventListItem>(item =>
            {
                navigation.ShowEvent(new ObjectLink(item.Id, item.ShortName));
            }, true);
        }

        public IAsyncOperation Load { get; }

        public string? Title
        {
            get => title;
            protected set => SetAndRaiseIfChanged(ref title, value);
        }

        public string[] Segments
        {
            get => segments;
            private set => SetAndRaiseIfChanged(ref segments, value);
        }

        public int SelectedSegmentIndex
        {
            get => selectedSegmentIndex;
            set
            {
                // Listing reloads only when the index actually changes, so reassigning the same
                // segment does not refetch.
                if (SetAndRaiseIfChanged(ref selectedSegmentIndex, value))
                {
                    Listing.Reload();
                }
            }
        }

        public InfiniteCollectionEx<GroupListingItem> Listing { get; }
        public ICommand ViewGroupCommand { get; }
        public ICommand ViewEventCommand { get; }

        /// <summary>
        /// Before the class is loaded, only Load runs, and its segment selection starts the
        /// listing. After that, only the listing is asked to load whatever it still needs.
        /// </summary>
        protected override void OnStart()
        {
            if (grouping is null)
            {
                Load.ExecuteIfNotRunning();
            }
            else
            {
                Listing.TriggerLoadingIfNeeded();
            }
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.GroupsListing };
        }
    }
}
