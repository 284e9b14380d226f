/*
 * Caches one PodcastPlayback per podcast Id and ties each one's lifetime to a lifecycle and to a
 * watched list. GetPlaybackFor creates a playback on first request and registers it as a lifecycle
 * observer. WatchCollection listens to the list's Changed event: Load or Clear destroys and
 * unregisters every cached playback, and WillRemove does the same for the affected items' Ids.
 * Calling WatchCollection again detaches the previous handler and drops all existing playbacks
 * first.
 */
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Media;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Podcasts
{
    public class PodcastPlaybacks
    {
        readonly ILifecyle lifecycle;
        readonly IMediaPlayer mediaPlayer;
        readonly IPodcastPlaybackContext context;

        /// <summary>
        /// Detaches the handler from the currently watched list; null when nothing is watched.
        /// </summary>
        Action unwatch;
        readonly Dictionary<string, PodcastPlayback> playbackMap = new();

        public PodcastPlaybacks(ILifecyle lifecycle, IMediaPlayer mediaPlayer, IPodcastPlaybackContext context)
        {
            this.lifecycle = lifecycle;
            this.mediaPlayer = mediaPlayer;
            this.context = context;
        }

        public void WatchCollection<T>(IDynamicCollection<T> collection, Func<T, string> getPodcastId)
        {
            // The previous list is detached first so only one list drives cleanup.
            unwatch?.Invoke();
            unwatch = null;

            foreach (var playback in playbackMap.Values)
            {
                lifecycle.RemoveObserver(playback);
                playback.Destroy();
            }
            playbackMap.Clear();

            EventHandler<CollectionChangeEventArgs> handler = (sender, args) =>
            {
                // Load is handled like Clear: a fresh load replaces every item, for example after
                // the dashboard's segment reload, so every cached playback is dropped.
                if (args.Type == CollectionChangeType.Load || args.Type == CollectionChangeType.Clear)
                {
                    foreach (var playback in playbackMap.Values)
                    {
                        lifecycle.RemoveObserver(playback);
                        playback.Destroy();
                    }
                    playbackMap.Clear();
                }

                if (args.Type == CollectionChangeType.WillRemove)
                {
                    // WillRemove is raised before removal, so the affected indices still resolve
                    // in the list; items with a null Id are skipped.
                    var idsForRemove = args.AffectedItems.Select(index => getPodcastId(collection[index])).Where(id => id != null);
                    foreach (var id in idsForRemove)
                    {
                        if (playbackMap.TryGetValue(id, out var playback))
                        {
                            lifecycle.RemoveObserver(playback);
                            playback.Destroy();
                            playbackMap.Remove(id);
                        }
                    }
                }
            };
            collection.Changed += handler;
            unwatch = () => collection.Changed -= handler;
        }

        public PodcastPlayback GetPlaybackFor(PodcastListItem podcast)
        {
            // Keyed by podcast Id, so repeated requests for the same podcast return one shared
            // instance.
            if (!playbackMap.TryGetValue(podcast.Id, out var playback))
            {
                playback = new PodcastPlayback(new IMediaPlayer.Item
                {
                    Id = podcast.Id,
                    Title = podcast.Title,
                    ArtworkUrl = podcast.ArtworkUrl,
                    AssetUrl = podcast.AssetUrl,
                }, mediaPlayer, context);

                playbackMap[podcast.Id] = playback;
                lifecycle.AddObserver(playback);
            }

            return playback;
        }
    }
}
