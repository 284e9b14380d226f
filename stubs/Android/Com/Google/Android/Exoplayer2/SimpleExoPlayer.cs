// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.SimpleExoPlayer. It plays
// nothing: it keeps what is set on it (media source, play-when-ready, position, audio settings),
// is ready as soon as it is prepared with a source, and tells its listeners of each change. Its
// position goes on with the time while it plays (ready and play-when-ready), as a player's does.
using Android.Content;
using Com.Google.Android.Exoplayer2.Audio;
using Com.Google.Android.Exoplayer2.Source;

namespace Com.Google.Android.Exoplayer2
{
    public class SimpleExoPlayer : Java.Lang.Object, IPlayer
    {
        // A list, walked by index: a listener added while an event is told hears that event too.
        readonly List<IPlayer.IListener> listeners = new();
        bool playWhenReady;
        long position;
        long since;

        SimpleExoPlayer(Builder builder)
        {
            SeekBackIncrementMs = builder.SeekBackIncrementMs;
            SeekForwardIncrementMs = builder.SeekForwardIncrementMs;
        }

        public long SeekBackIncrementMs { get; }

        public long SeekForwardIncrementMs { get; }

        public AudioAttributes AudioAttributes { get; private set; }

        public bool HandleAudioFocus { get; private set; }

        public bool HandleAudioBecomingNoisy { get; private set; }

        public int WakeMode { get; private set; }

        public IMediaSource MediaSource { get; private set; }

        public int PlaybackState { get; private set; } = IPlayer.StateIdle;

        public long CurrentPosition => position + (playWhenReady && PlaybackState == IPlayer.StateReady ? Environment.TickCount64 - since : 0);

        /// <summary>
        /// Always unset in this stub, where ExoPlayer gives the media's duration once known.
        /// </summary>
        public long Duration => C.TimeUnset;

        public bool PlayWhenReady
        {
            get => playWhenReady;
            set
            {
                if (playWhenReady == value)
                    return;
                Hold();
                playWhenReady = value;
                // Only these two events are told in this stub; ExoPlayer also tells
                // OnIsPlayingChanged and OnEvents.
                Tell(l => l.OnPlayWhenReadyChanged(value, 1));
                Tell(l => l.OnPlayerStateChanged(value, PlaybackState));
            }
        }

        public void AddListener(IPlayer.IListener listener) => listeners.Add(listener);

        public void RemoveListener(IPlayer.IListener listener) => listeners.Remove(listener);

        public void SetAudioAttributes(AudioAttributes audioAttributes, bool handleAudioFocus)
        {
            AudioAttributes = audioAttributes;
            HandleAudioFocus = handleAudioFocus;
        }

        public void SetHandleAudioBecomingNoisy(bool handleAudioBecomingNoisy) => HandleAudioBecomingNoisy = handleAudioBecomingNoisy;

        public void SetWakeMode(int wakeMode) => WakeMode = wakeMode;

        public void SetMediaSource(IMediaSource mediaSource, bool resetPosition)
        {
            MediaSource = mediaSource;
            if (resetPosition)
                position = 0;
        }

        /// <summary>
        /// Goes straight to ready in this stub, so the state never reaches StateBuffering or
        /// StateEnded as ExoPlayer's does.
        /// </summary>
        public void Prepare()
        {
            if (MediaSource != null)
                SetState(IPlayer.StateReady);
        }

        public void SeekTo(long positionMs)
        {
            position = Math.Max(0, positionMs);
            since = Environment.TickCount64;
            Tell(l => l.OnPositionDiscontinuity(1));
        }

        public void Stop() => SetState(IPlayer.StateIdle);

        public void Release()
        {
            Stop();
            listeners.Clear();
        }

        void SetState(int state)
        {
            if (PlaybackState == state)
                return;
            Hold();
            PlaybackState = state;
            Tell(l => l.OnPlaybackStateChanged(state));
            Tell(l => l.OnPlayerStateChanged(playWhenReady, state));
        }

        // The position reached, kept before playing starts or stops.
        void Hold()
        {
            position = CurrentPosition;
            since = Environment.TickCount64;
        }

        void Tell(Action<IPlayer.IListener> @event)
        {
            for (var i = 0; i < listeners.Count; i++)
                @event(listeners[i]);
        }

        public sealed class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
            }

            internal long SeekBackIncrementMs { get; private set; }

            internal long SeekForwardIncrementMs { get; private set; }

            public Builder SetSeekBackIncrementMs(long seekBackIncrementMs)
            {
                SeekBackIncrementMs = seekBackIncrementMs;
                return this;
            }

            public Builder SetSeekForwardIncrementMs(long seekForwardIncrementMs)
            {
                SeekForwardIncrementMs = seekForwardIncrementMs;
                return this;
            }

            public SimpleExoPlayer Build() => new SimpleExoPlayer(this);
        }
    }
}
