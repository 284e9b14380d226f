/*
 * Shows an event's attendees in pages, split by attendee type. Initialize stores the event link.
 * OnStart runs Load until it completes and asks the paged collection to load. Load fetches the
 * event if it is not already set, then reads the attendee types and selects the first one.
 * Selecting a type stores its link and reloads the collection. LoadUsers returns empty pages until
 * a type link exists.
 */
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.Core.Presentation.Events;

public class AttendeesViewModel : ViewModel,
    IScreen,
    IHasInitializer<ObjectLink>,
    ICompositeTitleProvider,
    ITitleProvider,
    ISubtitleProvider,
    INavigationBarStyleProvider,
    ITrackable
{
    private readonly IAttendeesService attendeesService;

    private bool loaded;
    private ObjectLink eventLink = null!;
    /// <summary>
    /// Link of the selected attendee type. Every page request reads it, so it must be set before
    /// Attendees is reloaded.
    /// </summary>
    private ResourceLink? attendeesLink;
    private int selectedTypeIndex;
    private AttendeeType[] attendeeTypes;
    private Event? @event;

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

    public AttendeesViewModel(IEventsService eventsService, IAttendeesService attendeesService, INavigationService navigation)
    {
        this.attendeesService = attendeesService;
        attendeeTypes = [];

        selectedTypeIndex = -1;

        // LoadUsers is the source for every page the collection requests.
        Attendees = InfiniteCollection.PagedEx<Data.Users.UserInfo>(LoadUsers, 10, false);

        Load = new AsyncOperation(
            async ct =>
            {
                // Load also guards itself, so running it again after a success does nothing.
                if (loaded) return;

                if (Event == null)
                {
                    var @event = await eventsService.GetOrLoad(eventLink.Id).ToTask(ct);
                    Event = @event;
                }

                NavigationBarStyle.UpdateFor(Event);

                var types = await attendeesService.GetAttendeeTypes(eventLink.Id, ct);
                AttendeeTypes = types.ToArray();

                if (types.Count > 0)
                {
                    SelectedTypeIndex = 0;
                    // Assigns the link directly as well, so it is set even when the setter sees no
                    // change because the index was already 0.
                    attendeesLink = types[0].Link;
                }

                loaded = true;
            });

        // The profile link's title is the first and last names joined by a space.
        ShowAttendeeInfo = new RelayCommand<Data.Users.UserInfo>(info =>
        {
            navigation.ShowProfileInfo(
                new ObjectLink(info.Id, $"{info.FirstName} {info.LastName}"));
        });
    }

    public IAsyncOperation Load { get; }

    public Event? Event
    {
        get => @event;
        private set => SetAndRaiseIfChanged(ref @event, value);
    }

    public AttendeeType[] AttendeeTypes
    {
        get => attendeeTypes;
        private set => SetAndRaiseIfChanged(ref attendeeTypes, value);
    }

    public int SelectedTypeIndex
    {
        get => selectedTypeIndex;
        set
        {
            // An index of -1 or one outside AttendeeTypes is still stored, but it neither changes
            // the link nor reloads the list.
            if (SetAndRaiseIfChanged(ref selectedTypeIndex, value) &&
                selectedTypeIndex >= 0 &&
                selectedTypeIndex < AttendeeTypes.Length)
            {
                var type = AttendeeTypes[selectedTypeIndex];

                attendeesLink = type.Link;
                Attendees.Reload();
            }
        }
    }

    public InfiniteCollectionEx<Data.Users.UserInfo> Attendees { get; }

    public ICommand ShowAttendeeInfo { get; }

    public string Title => eventLink.Title;

    public string Subtitle => "Faculty/Attendees";

    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.Attendees,
        };
    }

    public void Initialize(ObjectLink parameters)
    {
        eventLink = parameters;
    }

    public void Initialize(object parameters) => Initialize((ObjectLink)parameters);

    protected override void OnStart()
    {
        if (!loaded)
        {
            Load.ExecuteIfNotRunning(false);
        }

        // Runs on every start. Before a type is selected, LoadUsers returns empty pages.
        Attendees.TriggerLoadingIfNeeded();
    }

    private Task<TakeResult<Data.Users.UserInfo>> LoadUsers(TakeOptions options, CancellationToken ct)
    {
        if (attendeesLink != null)
        {
            return attendeesService.List(attendeesLink, options, ct);
        }

        return Task.FromResult(TakeResult.Empty<Data.Users.UserInfo>());
    }
}
