// Stand-in of AndroidX Media for this project: android.support.v4.media.MediaBrowserCompat, a
// client of a media browser service. Connect binds the service as the host would (creating it
// once) and tells the callback whether its session could be reached.
using Android.Content;
using Android.OS;
using Android.Support.V4.Media.Session;
using AndroidX.Media;

namespace Android.Support.V4.Media
{
    public sealed class MediaBrowserCompat : Java.Lang.Object
    {
        readonly Context context;
        readonly ComponentName serviceComponent;
        readonly ConnectionCallback callback;
        readonly Bundle rootHints;

        public MediaBrowserCompat(Context context, ComponentName serviceComponent, ConnectionCallback callback, Bundle rootHints)
        {
            this.context = context;
            this.serviceComponent = serviceComponent;
            this.callback = callback;
            this.rootHints = rootHints;
        }

        public MediaSessionCompat.Token SessionToken { get; private set; }

        public void Connect()
        {
            var service = MediaBrowserServiceCompat.Bind(serviceComponent.Type);
            if (service.SessionToken == null || service.OnGetRoot(context.PackageName, 0, rootHints) == null)
            {
                callback.OnConnectionFailed();
                return;
            }
            SessionToken = service.SessionToken;
            callback.OnConnected();
        }

        public class ConnectionCallback : Java.Lang.Object
        {
            public virtual void OnConnected()
            {
            }

            public virtual void OnConnectionFailed()
            {
            }

            public virtual void OnConnectionSuspended()
            {
            }
        }
    }
}
