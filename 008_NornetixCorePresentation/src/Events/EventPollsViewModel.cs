/*
 * Shows the polls of a single event. Initialize stores the event id and title from the navigation
 * link, and OnStart runs Load only while no event is held. Load fetches the event through the
 * events service, restyles the navigation bar from it and points the poll listing at the event's
 * polls link. Tapping a poll pushes a slider screen over every poll currently in the listing.
 * Initialize must run before the first Load, because Load reads the stored event id.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Polls;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Microsoft.Toolkit.Mvvm.Input;
using Microsoft.Toolkit.Mvvm.Messaging;
using Event = Nornetix.Core.Data.Events.Event;
using Localized = Nornetix.Core.Infrastructure.Resources.Localization.Resources;

namespace Nornetix.Core.Presentation.Events;

public class EventPollsViewModel
        : ViewModel, IHasInitializer<EventPollsViewModel.Params>, ICompositeTitleProvider, INavigationBarStyleProvider, IScreen, ITrackable
{
    /// <summary>
    /// Set only by Initialize and read by Load.
    /// </summary>
    private string eventId;
    private Event @event;

    public EventPollsViewModel(
        IEventsService service,
        IApiService api,
        INavigationService navigation)
    {
        // The event is fetched only while none is held, so a repeat run skips the service call but
        // still restyles the bar and resets the listing URL.
        Load = new AsyncOperation(async ct =>
        {
            if (Event == null)
            {
                Event = await service.GetOrLoad(eventId).ToTask(ct);
            }

            NavigationBarStyle.UpdateFor(Event);

            // When the event has no polls link, the null-conditional passes null as the URL
            // instead of throwing.
            Listing.SetListingUrl((Event.PollsLink)?.Href);
        });

        Listing = new PollListing(api, navigation)
        {
            ViewPoll = new RelayCommand<PollListItem>(item =>
            {
                // Worked example: the listing holds polls A, B and C and the user taps B, so the
                // slider receives the ids [A, B, C], starts at B and reuses this screen's title,
                // subtitle and event background color.
                navigation.Push<PollSliderViewModel>(new PollSliderViewModel.Params
                                   {
                                       Title           = this.Title,
                                       Subtitle        = this.Subtitle,
                                       Polls           = [..this.Listing.Polls.Select(e => e.Id)],
                                       StartWithPollId = item.Id,
                                       NavigationBarColor = this.Event.BackgroundColor
                                   });
            })
        };

        Lifecyle.AddObserver(Listing);
    }
    
    public class Params
    {
        /// <summary>
        /// The event whose polls we want to view
        /// </summary>
        public required ObjectLink Event { get; init; }
    }

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

    public string Title { get; private set; }

    public string Subtitle => Localized.Polls;

    public IAsyncOperation Load { get; }

    public Event Event
    {
        get => @event;
        private set => SetAndRaiseIfChanged(ref @event, value);
    }

    public PollListing Listing { get; }
    
    public void Initialize(Params parameters)
    {
        eventId = parameters.Event.Id;
        // The title comes from the link, so it is available before the event has loaded.
        Title = parameters.Event.Title;
    }

    protected override void OnStart()
    {
        if (Event == null)
        {
            // Load runs only until an event has been obtained; later starts reuse the held event.
            Load.ExecuteIfNotRunning(false);
        }
    }

    public Infrastructure.Analytics.Screen GetScreenInfo() => new()
    {
        Name = Infrastructure.Resources.Analytics.EventPolls
    };
}
