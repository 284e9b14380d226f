// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.ext.mediasession.MediaSessionConnector.
// It joins a media session to a player: the session's commands go to the player (or, for an item
// to prepare, to the playback preparer), and each change of the player sets the session's metadata
// (the queue navigator's description of the item, the player's duration) and playback state.
using Android.OS;
using Android.Support.V4.Media;
using Android.Support.V4.Media.Session;

namespace Com.Google.Android.Exoplayer2.Ext.Mediasession
{
    public sealed class MediaSessionConnector : Java.Lang.Object
    {
        readonly MediaSessionCompat mediaSession;
        readonly PlayerListener playerListener;
        IPlayer player;
        IPlaybackPreparer playbackPreparer;
        IQueueNavigator queueNavigator;

        public MediaSessionConnector(MediaSessionCompat mediaSession)
        {
            this.mediaSession = mediaSession;
            playerListener = new PlayerListener(this);
            mediaSession.SetCallback(new SessionCallback(this));
        }

        public void SetPlayer(IPlayer player)
        {
            this.player?.RemoveListener(playerListener);
            this.player = player;
            player?.AddListener(playerListener);
            Invalidate();
        }

        public void SetPlaybackPreparer(IPlaybackPreparer playbackPreparer) => this.playbackPreparer = playbackPreparer;

        public void SetQueueNavigator(IQueueNavigator queueNavigator) => this.queueNavigator = queueNavigator;

        void Invalidate()
        {
            if (player == null)
                return;

            // The stand-in player holds one item at a time: window 0.
            var description = (queueNavigator as TimelineQueueNavigator)?.GetMediaDescription(player, 0);
            var longs = new Dictionary<string, long>();
            if (player.Duration != C.TimeUnset)
                longs[MediaMetadataCompat.MetadataKeyDuration] = player.Duration;
            mediaSession.SetMetadata(new MediaMetadataCompat(description, longs));

            var state = player.PlaybackState switch
            {
                IPlayer.StateBuffering => PlaybackStateCompat.StateBuffering,
                IPlayer.StateReady => player.PlayWhenReady ? PlaybackStateCompat.StatePlaying : PlaybackStateCompat.StatePaused,
                IPlayer.StateEnded => PlaybackStateCompat.StateStopped,
                _ => PlaybackStateCompat.StateNone,
            };
            // This stub's session state carries no available actions, which ExoPlayer's connector
            // sets from the player and preparer.
            mediaSession.SetPlaybackState(new PlaybackStateCompat(state, player.CurrentPosition));
        }

        public interface ICommandReceiver
        {
            bool OnCommand(IPlayer player, string command, Bundle extras, ResultReceiver cb);
        }

        public interface IPlaybackPreparer : ICommandReceiver
        {
            long SupportedPrepareActions { get; }

            void OnPrepare(bool playWhenReady);

            void OnPrepareFromMediaId(string mediaId, bool playWhenReady, Bundle extras);

            void OnPrepareFromSearch(string query, bool playWhenReady, Bundle extras);

            void OnPrepareFromUri(global::Android.Net.Uri uri, bool playWhenReady, Bundle extras);
        }

        public interface IQueueNavigator
        {
        }

        sealed class PlayerListener : Java.Lang.Object, IPlayer.IListener
        {
            readonly MediaSessionConnector connector;

            public PlayerListener(MediaSessionConnector connector) => this.connector = connector;

            /// <summary>
            /// Only these two events refresh the session in this stub; ExoPlayer's connector
            /// refreshes on many more player events.
            /// </summary>
            void IPlayer.IListener.OnPlayerStateChanged(bool playWhenReady, int playbackState) => connector.Invalidate();

            void IPlayer.IListener.OnPositionDiscontinuity(int reason) => connector.Invalidate();
        }

        /// <summary>
        /// Handles only play, pause, stop, seek and play-from-media-id in this stub;
        /// prepare-from-search, prepare-from-URI and custom commands are not forwarded as
        /// ExoPlayer's connector forwards them.
        /// </summary>
        sealed class SessionCallback : MediaSessionCompat.Callback
        {
            readonly MediaSessionConnector connector;

            public SessionCallback(MediaSessionConnector connector) => this.connector = connector;

            IPlayer Player => connector.player;

            public override void OnPlay()
            {
                if (Player == null)
                    return;
                if (Player.PlaybackState == IPlayer.StateIdle)
                    connector.playbackPreparer?.OnPrepare(true);
                else if (Player.PlaybackState == IPlayer.StateEnded)
                    Player.SeekTo(0);
                Player.PlayWhenReady = true;
            }

            public override void OnPause()
            {
                if (Player != null)
                    Player.PlayWhenReady = false;
            }

            public override void OnStop() => Player?.Stop();

            public override void OnSeekTo(long pos) => Player?.SeekTo(pos);

            public override void OnPlayFromMediaId(string mediaId, Bundle extras)
            {
                var preparer = connector.playbackPreparer;
                if (preparer != null && (preparer.SupportedPrepareActions & PlaybackStateCompat.ActionPlayFromMediaId) != 0)
                    preparer.OnPrepareFromMediaId(mediaId, true, extras);
            }
        }
    }
}
