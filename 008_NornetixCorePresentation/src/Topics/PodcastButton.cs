/*
 * Button that plays the podcast chosen through SetPodcast. It loads the media details from the API
 * on the first click and reuses them on later clicks, and it is visible only while a podcast id is
 * set. Loading blocks overlapping requests and is reset by Finally whatever the outcome. After a
 * load, playback starts only if Lifecyle reports the owner as active.
 */
using static Nornetix.Core.Presentation.Extensions.ObservableExtensions;
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using GalaSoft.MvvmLight;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Http;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Podcasts;
using System.Threading;

namespace Nornetix.Core.Presentation.Topics
{
    public class PodcastButton : ObservableObject
    {
        private IApiService api;
        private IMediaPlayer player;
        private IPodcastPlaybackContext context;

        /// <summary>
        /// Must be supplied at construction; it is read after a load to decide whether to start
        /// playback.
        /// </summary>
        public required ILifecyle Lifecyle { get; init; }

        private String tenant;
        private String id;
        private Boolean visible;
        private Boolean loading;
        private IMediaPlayer.Item mediaItem;

        public PodcastButton(IApiService api, IMediaPlayer player, IPodcastPlaybackContext context)
        {
            this.api = api;
            this.player = player;
            this.context = context;
        }

        public Boolean Visible { get => visible; set => SetAndRaiseIfChanged(ref visible, value); }
        public Boolean Loading { get => loading; private set => SetAndRaiseIfChanged(ref loading, value); }

        public void SetPodcast(String tenant, String id)
        {
            // A different tenant or id drops the cached item, so the next click loads the new
            // podcast; the same pair keeps it.
            if (this.tenant != tenant || this.id != id)
                mediaItem = null;

            this.tenant = tenant;
            this.id = id;

            Visible = !String.IsNullOrEmpty(id);
        }

        public void Click()
        {
            if (String.IsNullOrEmpty(id))
                return;

            if (mediaItem != null)
            {
                Play();
                return;
            }

            LoadAndPlay();
        }

        private void Play()
        {
            // The playback context is set before the item is handed to the player.
            context.Current = mediaItem;
            player.SetItem(mediaItem);
            player.Play();
        }

        private void LoadAndPlay()
        {
            // A click while a load is pending is ignored rather than starting a second request.
            if (Loading)
                return;

            Loading = true;

            api.Podcasts.Get(this.tenant, this.id, CancellationToken.None)
                .ToObservable()
                .FailSafe(false)
                .ObserveOn(Schedulers.UI)
                .Finally(() => Loading = false)
                .Subscribe(data =>
                {
                    mediaItem = new IMediaPlayer.Item
                    {
                        Id = data.Id,
                        Title = data.Title,
                        ArtworkUrl = data.ArtworkUrl,
                        AssetUrl = data.AssetUrl
                    };

                    // If the owner became inactive during the load, the item is cached but not
                    // played, and the next click plays it at once.
                    if (Lifecyle.Active)
                        Play();
                });
        }
    }
}
