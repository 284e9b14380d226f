/*
 * Sends an analytics screen event whenever the post-new-case view model reports a new current
 * screen that can describe itself. Track subscribes to that stream, and the subscription is held
 * in a CompositeDisposable so that Dispose stops further reporting.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PostNewCaseScreenTracker : IScreenTracker
{
    private readonly ITracker tracker;

    private readonly PostNewCaseViewModel vm;

    private readonly CompositeDisposable scope = new();

    public PostNewCaseScreenTracker(ITracker tracker, PostNewCaseViewModel vm)
    {
        this.tracker = tracker;
        this.vm = vm;
    }

    public void Dispose() => this.scope.Dispose();

    public void Track()
    {
        this.vm.Current.Subscribe(screen =>
            {
                // Screens that do not implement ITrackable are skipped silently, so no event is
                // sent for them.
                if (screen is ITrackable trackable)
                    this.tracker.TrackScreen(trackable.GetScreenInfo());
            })
            .InScopeOf(this.scope);
    }
}
