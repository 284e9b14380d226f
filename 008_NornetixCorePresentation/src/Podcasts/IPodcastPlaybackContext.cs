/*
 * Holds the current media player item, which callers can read or replace.
 */
using Nornetix.Core.Presentation.Media;

namespace Nornetix.Core.Presentation.Podcasts
{
    public interface IPodcastPlaybackContext
    {
        IMediaPlayer.Item Current { get; set; }
    }
}
