/*
 * A view model base class that turns the startup and resume lifecycle hooks into observable
 * Started and Resumed events. It also owns a CompositeDisposable for subclass subscriptions, which
 * is disposed when the view model is destroyed.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class ReactiveViewModel : ViewModel
{
    private readonly ILogger logger = ObjectFactory.Instance
                                                   .Get<ILogger>();

    /// <summary>
    /// Subclasses add their subscriptions here, and OnDestroy disposes all of them together.
    /// Anything added after disposal is disposed at once by CompositeDisposable.
    /// </summary>
    protected readonly CompositeDisposable Subscriptions = new();

    /// <summary>
    /// These are plain subjects, so only subscribers that are present when the hook fires see the
    /// event. Nothing is replayed later.
    /// </summary>
    private readonly Subject<Unit> resumed = new();

    private readonly Subject<Unit> started = new();

    public IObservable<Unit> Resumed => resumed;

    public IObservable<Unit> Started => started;

    protected override void OnStartup()
    {
        base.OnStartup();

        logger.Debug(GetType().Name + ": Started.");

        // The base hook runs first, so subscribers react only after the base startup has finished.
        started.OnNext(Unit.Default);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Subscriptions are torn down before the destruction is logged. Started and Resumed are
        // not completed here.
        Subscriptions.Dispose();

        logger.Debug(GetType().Name + ": Destroyed.");
    }

    protected override void OnResume()
    {
        base.OnResume();

        resumed.OnNext(Unit.Default);
    }
}
