/*
 * Shows the exams of one event and opens a chosen one. Initialize stores the event link, and
 * callers then invoke LoadEventExams. That method fetches the event, restyles the navigation bar
 * and then loads the exams, one step after the other. RunOrView resolves a test code into a
 * navigation target and pushes it only once this screen is active. Its returned task finishes when
 * resolution ends, whether it succeeded or failed. A failure is reported through the exception
 * handler, which is likewise deferred until the screen is active.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Events;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.QBank;
using static Nornetix.Core.BusinessLogic.App;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.Core.Presentation.Events;

public class ExamsViewModel : ViewModel, IScreen, IHasInitializer<ObjectLink>, ICompositeTitleProvider, INavigationBarStyleProvider, ITrackable
{
    readonly IEventsService _service;
    readonly IExamsService _examsService;
    readonly INavigationService _navigation;

    public ExamsViewModel(IEventsService service, IExamsService examsService, INavigationService navigation)
    {
        _service = service;
        _examsService = examsService;
        _navigation = navigation;
    }

    ObjectLink _objectLink;
    IEnumerable<Test> _exams;
    public NavigationBarStyle NavigationBarStyle { get; } = NavigationBarStyle.Default();
        
    /// <summary>
    /// Reads the stored link, so Initialize must run before Title is read.
    /// </summary>
    public string Title => _objectLink.Title;

    public string Subtitle => "SAE Exams";

    Event _event;
    
    public Event Event
    {
        get => _event;
        private set => this.SetAndRaiseIfChanged(ref _event, value);
    }

    public IEnumerable<Test> Exams
    {
        get => _exams;
        set => SetAndRaiseIfChanged(ref _exams, value);
    }
        
    public void Initialize(ObjectLink parameters)
    {
        _objectLink = parameters;
    }

    public void Initialize(object parameters)
    {
        // Casts its argument, so a parameter that is not an ObjectLink throws
        // InvalidCastException.
        Initialize((ObjectLink)parameters);
    }
        
    public async Task LoadEventExams()
    {
        // No cancellation token is passed. If the event fetch throws, the method stops, and Exams
        // keeps its previous value.
        var e = await _service.GetOrLoad(_objectLink.Id);
        Event = e;
        NavigationBarStyle.UpdateFor(Event);
            
        // Exams is replaced as a whole only after the event step has succeeded.
        Exams = await _examsService.LoadEventExams(_objectLink.Id);
    }

    public Task RunOrView(string testcode)
    {
        // Bridges the observable pipeline to the Task that callers await.
        var tcs = new TaskCompletionSource<object>();
            
        // ObserveOn moves both the success and the error callbacks onto the UI scheduler before
        // they schedule their deferred work.
        TestRunOrView.Resolve(testcode)
                     .ToObservable()
                     .ObserveOn(Schedulers.UI)
                     .Finally(()=>tcs.SetResult(null))
                     .Subscribe(navItem =>
                      {
                          // Navigation is deferred until the screen is active and runs once, so a
                          // push is never attempted from a screen that is in the background.
                          WhenBecomeActive(()=>
                                            {
                                                _navigation.Push(navItem);
                                            }, runOnce: true);
                      }, error =>
                      {
                          // The error is reported only once the screen is active and only once.
                          // The second argument passed to Handle is fixed to true.
                          WhenBecomeActive(()=>
                                            {
                                                // report error
                                                ExceptionHandler.Handle(error, true);
                                            }, runOnce: true);
                      });

        return tcs.Task;
    }

    public Infrastructure.Analytics.Screen GetScreenInfo() => new()
    {
        Name = Infrastructure.Resources.Analytics.Exams
    };
}
