/*
 * Records one playback event given as a string payload.
 */
namespace Nornetix.Core.Presentation.Videos.EventLog
{
    public interface IVideoPlaybackEventLog
    {
        void LogEvent(string payload);
    }
}
