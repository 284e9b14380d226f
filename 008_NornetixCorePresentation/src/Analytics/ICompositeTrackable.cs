using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Analytics
{
    /// <summary>
    /// Indicates something that can be tracked, like view models. 
    /// </summary>
    public interface ICompositeTrackable
    {
        /// <summary>
        /// The returned tracker is IDisposable, so the caller owns it and must dispose it.
        /// </summary>
        IScreenTracker CreateTracker(ITracker tracker);
    }

    public interface IScreenTracker : IDisposable
    {
        void Track();
    }

    /// <summary>
    /// Something that can track itself. 
    /// </summary>
    public interface ITrackable
    {
        /// <summary>
        /// Self-tracking types supply their screen info, and ITracker records it.
        /// </summary>
        Core.Infrastructure.Analytics.Screen GetScreenInfo();
    }

    public interface ITracker
    {
        void TrackScreen(Core.Infrastructure.Analytics.Screen screen);
        void TrackEvent(Event evt);
    }
}
