/*
 * Lists an event's sessions that have videos, reusing the session list base. Choosing "All" opens
 * the event's videos; choosing a session opens that session's videos. Both open the same videos
 * screen with this screen's title and event link.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.Events;

public class VideosBreakdownViewModel : SessionsListViewModel, ICompositeTitleProvider, IScreen 
{
    private readonly INavigationService navigation;

    public string Subtitle { get; } = Infrastructure.Localization.Localizer.Localize("Videos");

    public VideosBreakdownViewModel(IEventsService service, INavigationService navigation) 
        : base(service)
    {
        this.navigation = navigation;
    }

    public string Title => Link.Title;

    protected override IEnumerable<Data.Events.Session> EnumerateSessions()
    {
        // Sessions without any videos are left out of the list.
        return Event.Sessions.Where(s => s.GetVideosCount() > 0);
    }

    protected override void NavigateTo(SessionItem item)
    {
        // A null or empty Id is the "All" entry, so the event's link is used instead of a
        // session's.
        var link = string.IsNullOrEmpty(item.Id)
            ? ResourceLink.From(Event.VideosLink)
            : ResourceLink.From(item.Session.VideosLink);

        navigation.Push<EventVideosViewModel>(new EventVideosViewModel.Parameters
        {
            Title = Title,
            Event = Link,
            Source = link
        });
    }

    public Screen GetScreenInfo()
    {
        return new()
        {
            Name = Infrastructure.Resources.Analytics.EventVideosBreakdown
        };
    }
}
