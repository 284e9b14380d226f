/*
 * Lists the videos of one event on top of the shared video listing base, which asks GetLink for
 * the resource to load. Initialize stores the event link, the videos source link and the title,
 * and the source link is returned unchanged. Before returning it, GetLink fetches the event once
 * through the events service and restyles the navigation bar from it. The listing therefore does
 * not depend on the event's own data; the fetch only feeds the Event property and the bar style.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Videos;
using Event = Nornetix.Core.Data.Events.Event;
using Localized = Nornetix.Core.Infrastructure.Resources.Localization.Resources;

namespace Nornetix.Core.Presentation.Events;

public class EventVideosViewModel : VideoListingViewModel, IHasInitializer<EventVideosViewModel.Parameters>, ITrackable, ICompositeTitleProvider, INavigationBarStyleProvider
{
    private readonly IEventsService service;

    public EventVideosViewModel(
        IEventsService service,
        IVideoService videoService) : base(videoService)
    {
        this.service = service;
    }

    public class Parameters
    {
        /// <summary>
        /// The event whose videos we are looking at
        /// </summary>
        public required ObjectLink Event { get; init; }

        /// <summary>
        /// The title of the videos screen
        /// </summary>
        public string Title { get; set; }
        
        /// <summary>
        /// The link from which we'll load videos
        /// </summary>
        public required ResourceLink Source { get; init; }
    }

    private ObjectLink link;
    private ResourceLink videosLink;

    public void Initialize(Parameters parameters)
    {
        link = parameters.Event;
        videosLink = parameters.Source;
        Title = parameters.Title;
    }

    /// <summary>
    /// The untyped overload casts its argument, so any other parameter type throws
    /// InvalidCastException.
    /// </summary>
    public void Initialize(object parameters)
    {
        Initialize((Parameters)parameters);
    }
    
    Event @event;

    public Event Event
    {
        get => @event;
        private set => SetAndRaiseIfChanged(ref @event, value);
    }

    public Screen GetScreenInfo() => new()
    {
        Name = Infrastructure.Resources.Analytics.EventVideos
    };
    
    /// <summary>
    /// Localized once, when the view model is constructed.
    /// </summary>
    public string Subtitle { get; } = Localizer.Localize(Localized.Videos);

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();


    protected override async Task<IResourceLink> GetLink(CancellationToken ct)
    {
        if (Event == null)
        {
            // The event id comes from the link stored by Initialize, so Initialize must run before
            // the first GetLink.
            var e = await service.GetOrLoad(link.Id).ToTask(ct);

            Event = e;
        }
        
        // Runs on every call, including those that reuse an already loaded event.
        NavigationBarStyle.UpdateFor(Event);

        return videosLink;
    }
}
