/*
 * Lists an event's sessions that have cases and opens the case listing for the chosen item. The
 * base list supplies Event and Link and calls EnumerateSessions to fill the list and NavigateTo
 * when an item is selected. This class filters the sessions and picks which cases link to open.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.Events;

public class CasesBreakdownViewModel : SessionsListViewModel,
    ICompositeTitleProvider,
    ITitleProvider,
    ISubtitleProvider,
    IScreen,
    ITrackable
{
    private readonly INavigationService navigation;

    public string Subtitle { get; } = Localizer.Localize("Cases");

    public CasesBreakdownViewModel(IEventsService service, INavigationService navigation) : base(service)
    {
        this.navigation = navigation;
    }

    public string Title => Link.Title;

    protected override IEnumerable<Session> EnumerateSessions()
    {
        // Keeps only sessions with a positive case count.
        return Event.Sessions
            .Where(s => s.GetCasesCount() > 0);
    }

    protected override void NavigateTo(SessionItem item)
    {
        // An item with an empty or null Id opens the event-wide cases. Any other item opens its
        // own session's cases. The same title and event link are passed to the listing in both
        // cases.
        var link = string.IsNullOrEmpty(item.Id)
            ? ResourceLink.From(Event.CasesLink)
            : ResourceLink.From(item.Session.CasesLink);
        navigation.Push<EventCasesViewModel>(new EventCasesViewModel.Parameters
        {
            Title = Title,
            Event = Link,
            Source = link,
        });
    }

    #region -- ITrackable implementation --

    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.EventCasesBreakdown,
        };
    }

    #endregion
}
