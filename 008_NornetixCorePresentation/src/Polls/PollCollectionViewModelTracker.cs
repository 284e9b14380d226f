/*
 * Tracks the screen for whichever poll is current in a PollCollectionViewModel by delegating to a
 * PollViewModelTracker. Each time Current changes, the old inner tracker is disposed, a new one is
 * built for the newly current poll, and it is tracked at once. While no poll is current, Track
 * does nothing. Dispose releases the inner tracker and unsubscribes from Current.
 */
using Nornetix.Core.Presentation.Analytics;

namespace Nornetix.Core.Presentation.Polls;

class PollCollectionViewModelTracker : IScreenTracker
{
    private readonly PollCollectionViewModel _model;
    private readonly ITracker _tracker;
    private IScreenTracker? _inner;

    public PollCollectionViewModelTracker(PollCollectionViewModel model, ITracker tracker)
    {
        _model = model;
        _tracker = tracker;
        EnsureInnerTracker(model, tracker);
        model.Current.Changed += CurrentPoll_Changed;
    }

    private void EnsureInnerTracker(PollCollectionViewModel model, ITracker tracker)
    {
        var item = model.GetCurrent();
        if (item != null)
        {
            _inner = new PollViewModelTracker(item, tracker);
        }
    }

    public void Track()
    {
        _inner?.Track();
    }

    private void CurrentPoll_Changed(object sender, int index)
    {
        _inner?.Dispose();
        _inner = null;
        EnsureInnerTracker(_model, _tracker);
        Track();
    }

    public void Dispose()
    {
        _inner?.Dispose();
        _inner = null;
        _model.Current.Changed -= CurrentPoll_Changed;
    }
}
