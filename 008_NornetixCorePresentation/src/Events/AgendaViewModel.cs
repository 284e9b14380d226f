/*
 * Shows one event's agenda as a set of day pages and opens the files, links, cases and profiles
 * that its sessions refer to. Initialize stores the event link and the requested start day, and
 * OnStart runs Load until a load has succeeded. Load fetches the event, groups its sessions into
 * Day objects, fills Days, and then selects a start day clamped to the range of Days. Changing
 * DayIndex or stopping the screen cancels any file that is still being prepared, because at most
 * one file request is held at a time. The nested tracker sends a screen event for each distinct
 * day index that is not negative.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Files;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using File = Nornetix.Core.Data.Files.File;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.Core.Presentation.Events;

public class AgendaViewModel : ViewModel, IScreen,
    IHasInitializer<AgendaViewModel.Params>,
    ICompositeTitleProvider,
    ITitleProvider,
    ISubtitleProvider,
    INavigationBarStyleProvider,
    ICompositeTrackable
{
    private readonly INavigationService navigation;
    private readonly IRemoteDocuments documents;
    /// <summary>
    /// Holds the subscription for the file being prepared. Assigning a new one disposes the
    /// previous one, so a second file, a day change or OnStop cancels a file that has not opened
    /// yet.
    /// </summary>
    private readonly SerialDisposable activeDocument = new();

    private ObjectLink link = null!;
    private bool loaded;
    /// <summary>
    /// The day requested in the parameters. After Load it is replaced with the clamped index that
    /// was actually used.
    /// </summary>
    private int startupDayIndex;
    private int dayIndex;
    private Event? @event;

    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();

    public AgendaViewModel(IEventsService service, INavigationService navigation, IRemoteDocuments documents)
    {
        this.navigation = navigation;
        this.documents = documents;

        var daysCollection = new ObservableCollectionEx<Day>();
        Days = new ReadOnlyObservableCollection<Day>(daysCollection);
        // -1 means no day is selected yet. The tracker drops negative values, so nothing is
        // tracked before Load succeeds.
        dayIndex = -1;

        Load = new AsyncOperation(
            async ct =>
            {
                var @event = await service.GetOrLoad(link.Id).ToTask(ct);
                Event = @event;
                NavigationBarStyle.UpdateFor(@event);

                var days = BuildDays(Event);
                // If GetOrLoad throws before this point, loaded stays false, and the next OnStart
                // runs Load again.
                loaded = true;

                daysCollection.Set(days);

                // Clamps the start day. For example, a requested day of 5 with 3 days becomes 0,
                // and any request with no days becomes -1.
                var index = startupDayIndex;
                if (days.Count == 0)
                {
                    index = -1;
                }
                else if (index < 0 || index >= days.Count)
                {
                    index = 0;
                }

                // The hint is false only while the start index is applied. It is true for every
                // later change, including NextDay and PrevDay.
                DayIndexAnimateChangeHint = false;
                startupDayIndex = index;
                // Setting DayIndex raises a change, which also clears the active document and
                // drives the day tracker.
                DayIndex = index;
                DayIndexAnimateChangeHint = true;
            });
    }

    public static Params Parameters(ObjectLink link, int dayIndex)
    {
        return new Params
        {
            Event = link,
            DayIndex = dayIndex,
        };
    }

    public void Initialize(Params parameters)
    {
        link = parameters.Event;
        startupDayIndex = parameters.DayIndex;
    }

    public void Initialize(object parameters) => Initialize((Params)parameters);

    public string Title => link.Title;

    public string Subtitle => "Agenda";

    public Event? Event
    {
        get => @event;
        private set => SetAndRaiseIfChanged(ref @event, value);
    }

    public ReadOnlyObservableCollection<Day> Days { get; }

    public int DayIndex
    {
        get => dayIndex;
        set
        {
            // Only a real change of the value cancels the pending document. Setting the same index
            // again does nothing.
            if (SetAndRaiseIfChanged(ref dayIndex, value))
            {
                SetActiveDocument(null);
            }
        }
    }

    public bool DayIndexAnimateChangeHint { get; private set; }

    public IAsyncOperation Load { get; }

    /// <summary>
    /// Stops at the last day. With 3 days and index 2, the candidate 3 is rejected and the index
    /// stays 2.
    /// </summary>
    public void NextDay()
    {
        var index = DayIndex + 1;
        if (index < Days.Count)
        {
            DayIndex = index;
        }
    }

    /// <summary>
    /// Stops at the first day. From index 0 the candidate is -1, so the selection is kept.
    /// </summary>
    public void PrevDay()
    {
        var index = DayIndex - 1;
        if (index >= 0)
        {
            DayIndex = index;
        }
    }

    protected override void OnStart()
    {
        if (!loaded)
        {
            Load.ExecuteIfNotRunning(false);
        }
    }

    protected override void OnStop()
    {
        // Cancels any file still being prepared before the base stop logic runs.
        SetActiveDocument(null);
        base.OnStop();
    }

    /// <summary>
    /// Each Day gets command instances bound to this view model, and all days share one 12-hour
    /// time formatter. A day's Date is the earliest date among its sessions. Sessions are sorted by
    /// StartTime, and sessions with no start time sort first.
    /// </summary>
    private IList<Day> BuildDays(Event data)
    {
        var formatter = new TimeFormatter12Hours();
        // Days are numbered in the order their DayNumber groups first appear in Sessions, not by
        // ascending day number. The date for unscheduled sessions uses that group position. For
        // example, i = 1 gives StartDate + 1 day. A manually scheduled session counts its start
        // time from the event's start date.
        return data.Sessions.GroupBy(s => s.DayNumber)
            .Select((g, i) => new Day
            {
                Index = i,
                Date = g.Select(s => s.EnableManualScheduling ? data.StartDate.Add(s.StartTime.GetValueOrDefault()).Date : data.StartDate.AddDays(i))
                    .Min(),
                Event = data,
                TimeFormatter = formatter,
                Sessions = g.OrderBy(s => s.StartTime).ToList(),
                ShowCase = new RelayCommand<ObjectLink>(session => navigation.Push<CaseViewModel>(session.Id)),
                ShowDocument = new RelayCommand<File>(OpenRemoteFile),
                ShowVideo = new RelayCommand<File>(OpenRemoteFile),
                OpenLink = new RelayCommand<ExternalLink>(OpenExternalLink),
                ShowUserInfo = new RelayCommand<ObjectLink>(ShowUserInfo),
            })
            .ToList();
    }

    private void OpenExternalLink(ExternalLink externalLink)
    {
        navigation.ShowUrl(externalLink.Url, false);
    }

    private void ShowUserInfo(ObjectLink link)
    {
        navigation.ShowProfileInfo(link);
    }

    /// <summary>
    /// Both the document command and the video command route here, so they open files the same way.
    /// </summary>
    private void OpenRemoteFile(File? file)
    {
        SetActiveDocument(file);
    }

    /// <summary>
    /// A null file only clears the current request. Otherwise the file is mapped to a RemoteFile
    /// and prepared, the result is opened on the UI scheduler, and errors go to the exception
    /// handler.
    /// </summary>
    private void SetActiveDocument(File? file)
    {
        if (file == null)
        {
            activeDocument.Disposable = null;
            return;
        }

        var remote = new RemoteFile
        {
            Id = file.Id,
            Filename = file.Name,
            Type = file.Type,
            Url = file.Url,
        };

        activeDocument.Disposable = documents.Prepare(remote)
            .ObserveOn(Schedulers.UI)
            .Subscribe(doc => doc.Open(),
                ex => ExceptionHandler.Handle(ex, true));
    }

    public IScreenTracker CreateTracker(ITracker tracker)
    {
        return new DayScreenTracker(this, tracker);
    }

    public class Params
    {
        public ObjectLink Event { get; set; } = null!;

        public int DayIndex { get; set; }
    }

    public class DayScreenTracker : IScreenTracker
    {
        /// <summary>
        /// Subscription to the day-index stream. It lives until the tracker is disposed.
        /// </summary>
        private readonly IDisposable tracking;

        public DayScreenTracker(AgendaViewModel parent, ITracker tracker)
        {
            tracking = CreateDayIndexObservable(parent)
                .Subscribe(_ =>
                {
                    tracker.TrackScreen(new Screen
                    {
                        Name = Nornetix.Core.Infrastructure.Resources.Analytics.EventAgendaDay,
                    });
                });
        }

        /// <summary>
        /// Screen events come only from day-index changes, so calls to the manual Track hook are
        /// ignored.
        /// </summary>
        public void Track()
        {
            // Ignore manual tracking
        }

        public void Dispose()
        {
            tracking.Dispose();
        }

        /// <summary>
        /// Starts with the current index, then reads DayIndex again after every PropertyChanged
        /// event, whatever the property. For example: -1 at start is dropped, a change to Event
        /// that leaves the index at -1 is dropped, Load setting 0 emits 0, and later unrelated
        /// changes that still give 0 are suppressed.
        /// </summary>
        private static IObservable<int> CreateDayIndexObservable(AgendaViewModel parent)
        {
            return Observable.Return(parent.DayIndex)
                .Concat(Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                        h => parent.PropertyChanged += h,
                        h => parent.PropertyChanged -= h)
                    .Select(_ => parent.DayIndex))
                .Where(index => index >= 0)
                .DistinctUntilChanged();
        }
    }
}
