// Stand-in of AndroidX Media for this project: androidx.media.MediaBrowserServiceCompat, a service
// that media browsers connect to for its session. Bind plays the host: one running instance per
// service class, created (OnCreate) on the first connection.
using Android.App;
using Android.OS;
using Android.Support.V4.Media.Session;

namespace AndroidX.Media
{
    public abstract class MediaBrowserServiceCompat : Service
    {
        static readonly Dictionary<Type, MediaBrowserServiceCompat> running = new();

        public MediaSessionCompat.Token SessionToken { get; set; }

        public abstract BrowserRoot OnGetRoot(string clientPackageName, int clientUid, Bundle rootHints);

        public abstract void OnLoadChildren(string parentId, Result result);

        internal static MediaBrowserServiceCompat Bind(Type type)
        {
            lock (running)
            {
                if (!running.TryGetValue(type, out var service))
                {
                    running[type] = service = (MediaBrowserServiceCompat)Activator.CreateInstance(type);
                    service.OnCreate();
                }
                return service;
            }
        }

        public override void OnDestroy()
        {
            lock (running)
                running.Remove(GetType());
            base.OnDestroy();
        }

        public sealed class BrowserRoot : Java.Lang.Object
        {
            public BrowserRoot(string rootId, Bundle extras)
            {
                RootId = rootId;
                Extras = extras;
            }

            public string RootId { get; }

            public Bundle Extras { get; }
        }

        public class Result : Java.Lang.Object
        {
            public Java.Lang.Object Value { get; private set; }

            public bool IsDone { get; private set; }

            /// <summary>
            /// A second SendResult just overwrites the value in this stub, unlike AndroidX, which
            /// throws IllegalStateException when a result was already sent.
            /// </summary>
            public void SendResult(Java.Lang.Object result)
            {
                Value = result;
                IsDone = true;
            }
        }
    }
}
