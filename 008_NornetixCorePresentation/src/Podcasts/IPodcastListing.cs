/*
 * Podcast list held as an infinite collection, with a playback lookup for each item and a call to
 * show an item.
 */
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Podcasts
{
    public interface IPodcastListing
    {
        InfiniteCollectionEx<PodcastListItem> Podcasts { get; }
        PodcastPlayback GetPlaybackFor(PodcastListItem item);
        void ShowPodcast(PodcastListItem item);
    }
}
