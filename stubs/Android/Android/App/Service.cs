// Stand-in of Android for this project: android.app.Service, an app component without a screen.
// Whoever plays the host creates it and calls OnCreate/OnDestroy; it keeps whether it runs in
// the foreground (and with which notification) and whether it asked to stop.
using Android.Content;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        protected Service() : base((Context)null)
        {
        }

        public Notification ForegroundNotification { get; private set; }

        public bool IsStopped { get; private set; }

        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public void StartForeground(int id, Notification notification) => ForegroundNotification = notification;

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification)
                ForegroundNotification = null;
        }

        public void StopSelf() => IsStopped = true;
    }
}
