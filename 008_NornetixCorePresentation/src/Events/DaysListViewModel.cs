/*
 * Builds a menu with one entry per distinct day number among an event's sessions. Choosing an
 * entry opens the agenda on that day. The base menu calls LoadMenu, which loads the event, updates
 * the navigation bar style and returns a tree of list items. Each item pushes AgendaViewModel with
 * the event link and the item's position.
 */
using System.Reactive.Threading.Tasks;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Menus;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.Core.Presentation.Events;

public class DaysListViewModel : MenuViewModel,
    IScreen,
    IHasInitializer<ObjectLink>,
    ICompositeTitleProvider,
    ITitleProvider,
    ISubtitleProvider,
    INavigationBarStyleProvider,
    ITrackable
{
    private readonly IEventsService service;
    private readonly INavigationService navigation;

    private ObjectLink link = null!;
    private Event? @event;

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

    public DaysListViewModel(IEventsService service, INavigationService navigation)
    {
        this.service = service;
        this.navigation = navigation;
    }

    public string Title => link.Title;

    public string Subtitle => "Agenda";

    public Event? Event
    {
        get => @event;
        private set => SetAndRaiseIfChanged(ref @event, value);
    }

    public void Initialize(ObjectLink parameters)
    {
        link = parameters;
    }

    public void Initialize(object parameters) => Initialize((ObjectLink)parameters);

    protected override async Task<Tree> LoadMenu(CancellationToken ct)
    {
        // Event is set before the style update and BuildItems, which both read it.
        Event = await service.GetOrLoad(link.Id).ToTask(ct);
        NavigationBarStyle.UpdateFor(Event);

        var tree = new Tree();
        tree.Children.Add(
            BuildItems(Event)
                .Select(item => item.AsNode()));
        return tree;
    }

    /// <summary>
    /// Items follow the order in which each day number first appears in Sessions, and each date is
    /// StartDate plus the number minus 1. For example, day numbers 2, 1, 2 give StartDate+1 at
    /// index 0 and StartDate at index 1. The index passed on is this position, which matches the
    /// group position that AgendaViewModel uses.
    /// </summary>
    private IEnumerable<ListItem> BuildItems(Event @event)
    {
        return @event.Sessions
            .Select(session => session.DayNumber)
            .Distinct()
            .Select(number => @event.StartDate.AddDays(number - 1))
            .Select((date, index) =>
            {
                return new ListItem(date.ToString("ddd, MMMM d"), () => Navigate(index));
            });
    }

    private void Navigate(int dayIndex)
    {
        // Passes the menu position as the start day. AgendaViewModel clamps it if it is out of
        // range.
        navigation.Push<AgendaViewModel>(AgendaViewModel.Parameters(link, dayIndex));
    }

    public Screen GetScreenInfo()
    {
        return new Screen
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.EventAgendaDays,
        };
    }
}
