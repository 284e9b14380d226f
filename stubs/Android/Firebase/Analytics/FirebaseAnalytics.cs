// Stand-in of Firebase Analytics for this project: events are kept on the device (Logged) and go
// nowhere.
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        static FirebaseAnalytics instance;

        FirebaseAnalytics()
        {
        }

        public static FirebaseAnalytics GetInstance(Context context) => instance ??= new FirebaseAnalytics();

        public List<(string Name, Bundle Parameters)> Logged { get; } = new();

        /// <summary>
        /// Events are recorded even after SetAnalyticsCollectionEnabled(false), while the real
        /// class stops collecting them.
        /// </summary>
        public void LogEvent(string name, Bundle parameters) => Logged.Add((name, parameters == null ? null : new Bundle(parameters)));

        public void SetUserId(string id) => UserId = id;

        public string UserId { get; private set; }

        public void SetUserProperty(string name, string value) => UserProperties[name] = value;

        public Dictionary<string, string> UserProperties { get; } = new();

        public void SetAnalyticsCollectionEnabled(bool enabled) => CollectionEnabled = enabled;

        public bool CollectionEnabled { get; private set; } = true;
    }
}
