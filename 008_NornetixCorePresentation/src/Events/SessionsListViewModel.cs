/*
 * Base for screens that list an event's sessions. Initialize supplies the link; OnStart runs Load
 * only while Event is still null; Load fetches the event by the link's Id and DataLoaded fills the
 * bindable list with an "All" entry followed by one entry per session chosen by the subclass's
 * EnumerateSessions. Each entry's action calls the subclass's NavigateTo.
 */
using System.Reactive.Threading.Tasks;
using System.Collections.ObjectModel;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Events;

public abstract class SessionsListViewModel : ViewModel, IHasInitializer<ObjectLink>, INavigationBarStyleProvider
{
    /// <summary>
    /// Mutable backing store; views only see it through the read-only SessionItems wrapper.
    /// </summary>
    private readonly ObservableCollectionEx<SessionItem> sessionItems = new ObservableCollectionEx<SessionItem>();

    private Event @event;

    protected abstract IEnumerable<Session> EnumerateSessions();
    protected abstract void NavigateTo(SessionItem item);

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

    protected SessionsListViewModel(IEventsService service)
    {
        SessionItems = new ReadOnlyObservableCollection<SessionItem>(sessionItems);
        Load = new AsyncOperation(async ct =>
        {
            // Link must already be set by Initialize, or Link.Id throws here.
            var data = await service.GetOrLoad(Link.Id).ToTask(ct);
            DataLoaded(data);
        });
    }

    protected ObjectLink Link { get; private set; }

    public IAsyncOperation Load { get; }
    public ReadOnlyObservableCollection<SessionItem> SessionItems { get; }

    public Event Event
    {
        get => @event;
        private set => SetAndRaiseIfChanged(ref @event, value);
    }

    public void Initialize(ObjectLink parameters)
    {
        Link = parameters;
    }

    protected override void OnStart()
    {
        base.OnStart();

        if (Event == null)
        {
            // Skips reloading when returning to a screen whose event is already loaded.
            Load.ExecuteIfNotRunning();
        }
    }

    /// <summary>
    /// Event is assigned before EnumerateSessions runs, so subclasses can read Event inside it.
    /// </summary>
    private void DataLoaded(Event data)
    {
        Event = data;
        this.NavigationBarStyle.UpdateFor(data);

        // Add "all" item
        var list = new List<SessionItem>
        {
            new()
            {
                // A null Id marks the "All" entry; subclasses tell it apart from real sessions by
                // this.
                Id = null,
                Title = "All",
                Action = NavigateTo
            }
        };

        // Add items for a given data
        list.AddRange(EnumerateSessions().Select(s => new SessionItem
        {
            Id = s.Id,
            Title = s.Name,
            Color = Common.UITheme.ColorSchema.Current?.GetSpecialtyColor(s.Specialty?.Id),
            Action = NavigateTo,
            Session = s
        }));

        // Replaces the whole list, so a repeated load does not duplicate entries.
        sessionItems.Set(list);
    }

    public class SessionItem
    {
        public string Id { get; internal set; }
        public string Title { get; internal set; }
        public string Color { get; internal set; }
        public Session Session { get; internal set; }

        internal Action<SessionItem> Action { get; set; }

        /// <summary>
        /// An item with no action does nothing when chosen.
        /// </summary>
        public void ExecuteAction() => Action?.Invoke(this);
    }
}
