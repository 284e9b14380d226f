/*
 * Shows the case listing for one event or one of its sessions. Initialize stores the event link,
 * the cases source and the title. When the base listing loads, it calls GetLink, which loads the
 * event if needed, updates the navigation bar style and returns the stored source link.
 */
using System.Reactive.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Common;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.Core.Presentation.Events;

public class EventCasesViewModel : CaseListingViewModel,
    IHasInitializer<EventCasesViewModel.Parameters>,
    ITrackable,
    ICompositeTitleProvider,
    ITitleProvider,
    ISubtitleProvider,
    INavigationBarStyleProvider
{
    private readonly IEventsService service;

    private ObjectLink link = null!;
    /// <summary>
    /// The link that is listed. It can point to the event-wide cases or to one session's cases.
    /// </summary>
    private ResourceLink casesLink = null!;
    private Event? @event;

    public string Subtitle { get; } = Localizer.Localize("Cases");

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

    public EventCasesViewModel(IEventsService service, ICasesService casesService)
        : base(casesService)
    {
        this.service = service;
    }

    public void Initialize(Parameters parameters)
    {
        link = parameters.Event;
        casesLink = parameters.Source;
        // Title may be null, and it is assigned as given.
        Title = parameters.Title;
    }

    public void Initialize(object parameters) => Initialize((Parameters)parameters);

    public Event? Event
    {
        get => @event;
        private set => SetAndRaiseIfChanged(ref @event, value);
    }

    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.EventCases,
        };
    }

    /// <summary>
    /// The event is fetched only while Event is null, so later reloads reuse it. The style update
    /// runs on every call.
    /// </summary>
    protected override async Task<IResourceLink> GetLink(CancellationToken ct)
    {
        if (Event == null)
        {
            Event = await service.GetOrLoad(link.Id).ToTask(ct);
        }

        NavigationBarStyle.UpdateFor(Event);

        return casesLink;
    }

    /// <summary>
    /// Event and Source must be set when the object is created. Title is optional.
    /// </summary>
    public class Parameters
    {
        public string? Title { get; set; }

        public required ObjectLink Event { get; init; }

        public required ResourceLink Source { get; init; }
    }
}
