/*
 * Screen model for an event's sponsors. Initialize sets the link; OnStart runs Load until a load
 * has succeeded. Load fetches the event through the events service when it is not yet set, updates
 * the navigation bar style from it, then fetches sponsors from the API and marks the model loaded.
 * Two commands open a person's profile or a sponsor, the latter also recording the click.
 */
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.Core.Presentation.Events;

public class SponsorsViewModel : ViewModel, IHasInitializer<ObjectLink>, IScreen, ICompositeTitleProvider, INavigationBarStyleProvider
{
    private ObjectLink link;
    private bool loaded;

    private Event @event;
    private Sponsorship sponsors;

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

    public SponsorsViewModel(
        IApiService api,
        INavigationService navigation,
        IEventsService eventsService)
    {
        Load = new AsyncOperation(async ct =>
        {
            // Guards a second run after a successful load.
            if (loaded)
            {
                return;
            }

            // Each part is fetched only when missing, so a retry after a failed sponsors call
            // reuses the event already loaded.
            if (Event == null)
            {
                Event = await eventsService.GetOrLoad(link.Id).ToTask(ct);
            }

            this.NavigationBarStyle.UpdateFor(Event);

            if (Sponsors == null)
            {
                Sponsors = await api.Events.GetSponsors(link.Id, ct);
            }

            // Set only after both fetches succeed; a failure leaves it false so the next OnStart
            // retries.
            loaded = true;
        });

        ShowPersonCommand = new RelayCommand<UserInfo>(user => navigation.ShowProfileInfo(user));
        // Navigation happens before the click is tracked.
        ShowSponsorCommand = new RelayCommand<Sponsor>(sponsor =>
        {
            navigation.ShowSponsor(sponsor);
            eventsService.TrackSponsorClick(sponsor.Id);
        });
    }

    /// <summary>
    /// Reads the link, so Initialize must have run before the title is shown.
    /// </summary>
    public string Title => link.Title ;
    public string Subtitle => "Sponsors";

    public IAsyncOperation Load { get; }

    public Event Event
    {
        get => @event;
        private set => SetAndRaiseIfChanged(ref @event, value);
    }

    public Sponsorship Sponsors
    {
        get => sponsors;
        private set => SetAndRaiseIfChanged(ref sponsors, value);
    }

    public ICommand ShowPersonCommand { get; private set; }
    public ICommand ShowSponsorCommand { get; private set; }

    #region IHasInitializer

    public void Initialize(ObjectLink parameters)
    {
        link = parameters;
    }

    /// <summary>
    /// Casts directly, so anything other than an ObjectLink throws InvalidCastException.
    /// </summary>
    public void Initialize(object parameters)
    {
        Initialize((ObjectLink)parameters);
    }

    #endregion

    protected override void OnStart()
    {
        if (!loaded)
        {
            Load.ExecuteIfNotRunning();
        }
    }

    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Infrastructure.Resources.Analytics.EventSponsors
        };
    }
}
