// Stand-in of AndroidX Media for this project: android.support.v4.media.session.MediaSessionCompat.
// It keeps its state and metadata, tells its controllers when they change, and hands the
// controllers' commands to its callback. As Android's, a controller reads a playing state's
// position moved on by the time since it was set.
using Android.App;
using Android.Content;

namespace Android.Support.V4.Media.Session
{
    public class MediaSessionCompat : Java.Lang.Object
    {
        internal readonly List<MediaControllerCompat.Callback> ControllerCallbacks = new();

        /// <summary>
        /// Context and tag are unchecked here; AndroidX throws IllegalArgumentException for a null
        /// context or an empty tag.
        /// </summary>
        public MediaSessionCompat(Context context, string tag) => SessionToken = new Token(this);

        public Token SessionToken { get; }

        public bool Active { get; set; }

        public bool IsReleased { get; private set; }

        internal PendingIntent SessionActivity { get; private set; }

        internal Callback CommandCallback { get; private set; }

        PlaybackStateCompat state;

        internal PlaybackStateCompat PlaybackState => state?.State == PlaybackStateCompat.StatePlaying
            ? new PlaybackStateCompat(state.State, state.Position + Environment.TickCount64 - state.LastPositionUpdateTime)
            : state;

        internal MediaMetadataCompat Metadata { get; private set; }

        public void SetSessionActivity(PendingIntent pi) => SessionActivity = pi;

        public void SetCallback(Callback callback) => CommandCallback = callback;

        public void SetPlaybackState(PlaybackStateCompat state)
        {
            this.state = state;
            foreach (var callback in ControllerCallbacks.ToArray())
                callback.Dispatch(() => callback.OnPlaybackStateChanged(state));
        }

        public void SetMetadata(MediaMetadataCompat metadata)
        {
            Metadata = metadata;
            foreach (var callback in ControllerCallbacks.ToArray())
                callback.Dispatch(() => callback.OnMetadataChanged(metadata));
        }

        /// <summary>
        /// Controllers' callbacks are dropped without being told here, while on Android they get
        /// onSessionDestroyed.
        /// </summary>
        public void Release()
        {
            IsReleased = true;
            ControllerCallbacks.Clear();
        }

        public sealed class Token : Java.Lang.Object
        {
            internal Token(MediaSessionCompat session) => Session = session;

            internal MediaSessionCompat Session { get; }
        }

        public abstract class Callback : Java.Lang.Object
        {
            public virtual void OnPlay()
            {
            }

            public virtual void OnPause()
            {
            }

            public virtual void OnStop()
            {
            }

            public virtual void OnSeekTo(long pos)
            {
            }

            public virtual void OnPlayFromMediaId(string mediaId, Android.OS.Bundle extras)
            {
            }
        }
    }
}
