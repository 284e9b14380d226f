/*
 * Reports screen views for a poll: each time the active option changes, it tracks the option's
 * screen when one is active and the poll's screen when none is.
 */
namespace Nornetix.Core.Presentation.Polls;

using Nornetix.Core.Presentation.Analytics;
using System;

internal class PollViewModelTracker : IScreenTracker, IDisposable {
    private readonly PollViewModel _model;
    private readonly ITracker _tracker;

    public PollViewModelTracker(PollViewModel model, ITracker tracker) {
        _model = model;
        _tracker = tracker;

        // `Dispose` removes this handler, so the model stops calling a tracker that has been
        // disposed.
        model.ActiveOptionId.Changed += ActiveOption_Changed;
    }

    private void ActiveOption_Changed(object? sender, int? e) {
        Track();
    }

    public void Dispose() {
        _model.ActiveOptionId.Changed -= ActiveOption_Changed;
        GC.SuppressFinalize(this);
    }

    public void Track() {
        // `ActiveOption!` holds because the container builds the option model in the same setter
        // that gives `Value` a non-null value.
        _tracker.TrackScreen(_model.ActiveOptionId.Value != null ? ScreenBuilder.PollOption(_model.ActiveOption!) : ScreenBuilder.Poll(_model));
    }
}
