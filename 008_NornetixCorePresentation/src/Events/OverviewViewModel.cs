/*
 * Shows an event's overview as a tree. Initialize stores the link, OnStart loads the event if none
 * is set yet, and setting Event rebuilds the EventModel, whose items BuildTree turns into nodes.
 * Setting Event also recolors the navigation bar from the event. The commands forward attendee,
 * profile and lead-tracking actions to the navigation and events services, using the stored link.
 */
using System;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Events.EventModel;
using Nornetix.Core.Presentation.Events.EventModel.EventItems.Impl;
using GalaSoft.MvvmLight.Command;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.Core.Presentation.Events
{
    public class OverviewViewModel : ViewModel, IHasInitializer<ObjectLink>, ICompositeTitleProvider, IScreen, ITrackable, ISubtitleProvider, INavigationBarStyleProvider
    {
        public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();
        
        private readonly IEventsService service;
        private readonly INavigationService navigation;

        private ObjectLink link;
        private Event data;

        public OverviewViewModel(IEventsService service, INavigationService navigation)
        {
            this.service = service;
            this.navigation = navigation;

            ShowAttendees = new RelayCommand(ExecuteShowAttendees, false);
            ShowProfileInfo = new RelayCommand<ObjectLink>(ExecuteShowProfileInfo, false);
            TrackLead = new RelayCommand<string>(ExecuteTrackLead, false);
            // Load fetches the event by the link id, so Initialize must have run before it starts.
            // The result goes through the Event setter below.
            Load = new AsyncOperation(async ct =>
            {
                var @event = await service.GetOrLoad(link.Id).ToTask(ct);
                Event = @event;
            });
        }
        
        /// <summary>
        /// Reads the stored link, so it depends on Initialize having been called.
        /// </summary>
        public string Title => link.Title;
        
        public string Subtitle => "Overview";

        public IAsyncOperation Load { get; }

        public Event Event
        {
            get => data;
            set
            {
                // The model and bar style are updated before the change is raised, so anything
                // reacting to Event already sees the matching EventModel.
                EventModel = new EventModel.EventModel(value);
                NavigationBarStyle.UpdateFor(value);
                SetAndRaiseIfChanged(ref data, value);
            }
        }
        public EventModel.EventModel EventModel { get; private set; }
        public ICommand ShowAttendees { get; internal set; }
        public ICommand ShowProfileInfo { get; internal set; }
        public ICommand TrackLead { get; }

        public void Initialize(ObjectLink parameters)
        {
            link = parameters;
        }

        /// <summary>
        /// Must be called after Event is set, because it reads EventModel.Items.
        /// </summary>
        public Tree BuildTree()
        {
            var tree = new Tree();
            foreach (var item in EventModel.Items)
            {
                // On tablets, the header image item is left out of the tree.
                if (DeviceHelper.CurrentDeviceIsTablet && item is HeaderImageEventItem)
                {
                    continue;
                }
                // The node type is the item's section type as an int. Sub-items become child nodes
                // exactly one level deep; their own sub-items are not walked.
                var node = new Node {Data = item, NodeType = (int) item.EventSectionType, Expanded = true};

                if (item.HasSubItems)
                {
                    foreach (var subItem in item.Items)
                    {
                        var subNode = new Node {Data = subItem, Expanded = true, NodeType = (int) subItem.EventSectionType};
                        node.Children.Add(subNode);
                    }
                }

                tree.Children.Add(node);
            }

            return tree;
        }

        private void ExecuteShowAttendees()
        {
            navigation.Push<AttendeesViewModel>(link);
        }
        
        private void ExecuteTrackLead(string registartionLink)
        {
            // Reports the registration link against the current event's id.
            service.TrackLead(link.Id, registartionLink);
        }

        private void ExecuteShowProfileInfo(object parameters)
        {
            navigation.ShowProfileInfo((ObjectLink)parameters);
        }

        protected override void OnStart()
        {
            // Loads only while no event is present, so a screen that already has its event does
            // not fetch it again on start.
            if (Event == null)
            {
                Load.ExecuteIfNotRunning(false);
            }
        }

        private void DataLoaded(Event @event)
        {
            Event = @event;
        }
        
        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = Infrastructure.Resources.Analytics.EventOverview,
            };
        }
    }
}
