/*
 * Reports analytics screen views for a case view model, choosing the screen from the active tab.
 * On construction and on every tab change it builds a poll-collection tracker, but only for the
 * Polls tab, and Track hands off to that inner tracker while it exists. A tab change disposes the
 * old inner tracker, rebuilds it and tracks at once. A change of the current media item tracks
 * again. Dispose unsubscribes both handlers and disposes the inner tracker.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Polls;

namespace Nornetix.Core.Presentation.Cases;

public class CaseViewModelTracker : IScreenTracker
{
    private readonly CaseViewModel _model;
    private readonly ITracker _tracker;
    /// <summary>
    /// Non-null only while the Polls tab is active; when set, Track forwards to it instead of
    /// choosing a screen here.
    /// </summary>
    private IScreenTracker? _inner;

    public CaseViewModelTracker(CaseViewModel model, ITracker tracker)
    {
        _model = model;
        _tracker = tracker;
            
        // Runs before the handlers are attached, so a tracker created while Polls is already
        // active still delegates on its first Track.
        EnsureInnerTracker();

        model.ActiveTab.Changed += ActiveTab_Changed;
        model.MediaCollection.Current.Changed += CurrentMediaItem_Changed;
    }

    public void Track()
    {
        if (_inner is not null)
        {
            _inner.Track();
            return;
        }
            
        // The Media tab reports the current media item only when the collection has items.
        if (_model.ActiveTab.Value == CaseTab.Media)
        {
            // An empty media tab falls back to the plain case screen.
            if (_model.MediaCollection.Items.Count > 0)
            {
                _tracker.TrackScreen(ScreenBuilder.CaseMediaItem(_model));
                return;
            }

            _tracker.TrackScreen(ScreenBuilder.Case(_model));
            return;
        }
        else if (_model.ActiveTab.Value == CaseTab.Evidence)
        {
            _tracker.TrackScreen(ScreenBuilder.ContentEvidence(_model.EvidencesCollection));
            return;
        }
        else if (_model.ActiveTab.Value == CaseTab.Comments)
        {
            _tracker.TrackScreen(ScreenBuilder.Comments(_model.CommentsPopup.Target));
            return;
        }
        else if (_model.ActiveTab.Value == CaseTab.Videos)
        {
            // The Videos screen is built inline, with the item type Case and the case link id as
            // dimensions.
            _tracker.TrackScreen(new()
            {
                Name = Infrastructure.Resources.Analytics.ContentLinkedVideos,
                Dimensions = new Dictionary<Dimension, string>
                {
                    [Dimension.ItemType] = ItemType.Case.ToString(),
                    [Dimension.ItemId] = _model.Link.Id
                }
            });
            return;
        }
            
        // Tabs with no branch above fall back to the plain case screen.
        _tracker.TrackScreen(ScreenBuilder.Case(_model));
    }

    private void ActiveTab_Changed(object? sender, CaseTab tab)
    {
        // The previous inner tracker is disposed and cleared first, so that switching away from
        // Polls leaves it null and Track picks a screen here again.
        _inner?.Dispose();
        _inner = null;
            
        EnsureInnerTracker();
        Track();
    }

    private void EnsureInnerTracker()
    {
        if (_model.ActiveTab.Value == CaseTab.Polls)
        {
            _inner = new PollCollectionViewModelTracker(_model.Polls, _tracker);
        }
    }

    private void CurrentMediaItem_Changed(object? sender, int e)
    {
        // Fires on every change of the media index, so each viewed item is reported as a screen;
        // on other tabs this reports that tab's screen again.
        Track();
    }

    public void Dispose()
    {
        _model.ActiveTab.Changed -= ActiveTab_Changed;
        _model.MediaCollection.Current.Changed -= CurrentMediaItem_Changed;
            
        _inner?.Dispose();
        _inner = null;
        GC.SuppressFinalize(this);
    }
}
