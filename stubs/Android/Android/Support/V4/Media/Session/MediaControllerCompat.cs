// Stand-in of AndroidX Media for this project: android.support.v4.media.session.MediaControllerCompat,
// a client of a media session by its token: reads its state, sends it commands, and hears of its
// changes on the main thread's queue once a host runs it, else on the thread that registered (its
// SynchronizationContext, else at once).
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Support.V4.Media.Session
{
    public sealed class MediaControllerCompat : Java.Lang.Object
    {
        readonly MediaSessionCompat session;

        public MediaControllerCompat(Context context, MediaSessionCompat.Token sessionToken) => session = sessionToken.Session;

        public PlaybackStateCompat PlaybackState => session.PlaybackState;

        public MediaMetadataCompat Metadata => session.Metadata;

        public PendingIntent SessionActivity => session.SessionActivity;

        public void RegisterCallback(Callback callback)
        {
            callback.Context = SynchronizationContext.Current;
            session.ControllerCallbacks.Add(callback);
        }

        public void UnregisterCallback(Callback callback) => session.ControllerCallbacks.Remove(callback);

        public TransportControls GetTransportControls() => new TransportControls(session);

        public abstract class Callback : Java.Lang.Object
        {
            internal SynchronizationContext Context { get; set; }

            internal void Dispatch(Action action)
            {
                if (Looper.MainLooper.Prepared)
                    new Handler(Looper.MainLooper).Post(action);
                else if (Context == null)
                    action();
                else
                    Context.Post(_ => action(), null);
            }

            public virtual void OnPlaybackStateChanged(PlaybackStateCompat state)
            {
            }

            public virtual void OnMetadataChanged(MediaMetadataCompat metadata)
            {
            }
        }

        public sealed class TransportControls : Java.Lang.Object
        {
            readonly MediaSessionCompat session;

            internal TransportControls(MediaSessionCompat session) => this.session = session;

            public void Play() => session.CommandCallback?.OnPlay();

            public void Pause() => session.CommandCallback?.OnPause();

            public void Stop() => session.CommandCallback?.OnStop();

            public void SeekTo(long pos) => session.CommandCallback?.OnSeekTo(pos);

            public void PlayFromMediaId(string mediaId, Bundle extras) => session.CommandCallback?.OnPlayFromMediaId(mediaId, extras);
        }
    }
}
