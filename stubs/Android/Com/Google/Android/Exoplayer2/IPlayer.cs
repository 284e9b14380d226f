// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.Player, what a player
// offers its controllers, and Player.Listener, what it tells them (every event optional).
using Com.Google.Android.Exoplayer2.Audio;
using Com.Google.Android.Exoplayer2.Text;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Video;

namespace Com.Google.Android.Exoplayer2
{
    public interface IPlayer
    {
        const int StateIdle = 1;
        const int StateBuffering = 2;
        const int StateReady = 3;
        const int StateEnded = 4;

        bool PlayWhenReady { get; set; }

        int PlaybackState { get; }

        long CurrentPosition { get; }

        long Duration { get; }

        void AddListener(IListener listener);

        void RemoveListener(IListener listener);

        void SeekTo(long positionMs);

        void Stop();

        /// <summary>
        /// Empty here; in ExoPlayer, Commands lists the commands a player supports and Events the
        /// events just told.
        /// </summary>
        public sealed class Commands : Java.Lang.Object
        {
        }

        public sealed class Events : Java.Lang.Object
        {
        }

        public interface IListener
        {
            void OnAudioAttributesChanged(AudioAttributes audioAttributes) { }
            void OnAudioSessionIdChanged(int audioSessionId) { }
            void OnAvailableCommandsChanged(Commands availableCommands) { }
            void OnCues(CueGroup cueGroup) { }
            void OnDeviceInfoChanged(DeviceInfo deviceInfo) { }
            void OnDeviceVolumeChanged(int volume, bool muted) { }
            void OnEvents(IPlayer player, Events events) { }
            void OnIsLoadingChanged(bool isLoading) { }
            void OnIsPlayingChanged(bool isPlaying) { }
            void OnLoadingChanged(bool isLoading) { }
            void OnMaxSeekToPreviousPositionChanged(long maxSeekToPreviousPositionMs) { }
            void OnMediaItemTransition(MediaItem mediaItem, int reason) { }
            void OnMediaMetadataChanged(MediaMetadata mediaMetadata) { }
            void OnMetadata(Metadata.Metadata metadata) { }
            void OnPlaybackParametersChanged(PlaybackParameters playbackParameters) { }
            void OnPlaybackStateChanged(int playbackState) { }
            void OnPlaybackSuppressionReasonChanged(int playbackSuppressionReason) { }
            void OnPlayerError(PlaybackException error) { }
            void OnPlayerErrorChanged(PlaybackException error) { }
            void OnPlayerStateChanged(bool playWhenReady, int playbackState) { }
            void OnPlaylistMetadataChanged(MediaMetadata mediaMetadata) { }
            void OnPlayWhenReadyChanged(bool playWhenReady, int reason) { }
            void OnPositionDiscontinuity(int reason) { }
            void OnRenderedFirstFrame() { }
            void OnRepeatModeChanged(int repeatMode) { }
            void OnSeekBackIncrementChanged(long seekBackIncrementMs) { }
            void OnSeekForwardIncrementChanged(long seekForwardIncrementMs) { }
            void OnShuffleModeEnabledChanged(bool shuffleModeEnabled) { }
            void OnSkipSilenceEnabledChanged(bool skipSilenceEnabled) { }
            void OnSurfaceSizeChanged(int width, int height) { }
            void OnTimelineChanged(Timeline timeline, int reason) { }
            void OnTracksChanged(Tracks tracks) { }
            void OnTrackSelectionParametersChanged(TrackSelectionParameters parameters) { }
            void OnVideoSizeChanged(VideoSize videoSize) { }
            void OnVolumeChanged(float volume) { }
        }
    }
}
