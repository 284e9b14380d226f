/*
 * Creates a new video playback event log.
 */
namespace Nornetix.Core.Presentation.Videos.EventLog
{
    public interface IVideoPlaybackEventLogFactory
    {
        IVideoPlaybackEventLog CreateLog();
    }
}
