// Stand-in of AndroidX for this project: androidx.core.app.ServiceCompat.
using Android.App;

namespace AndroidX.Core.App
{
    public static class ServiceCompat
    {
        public static void StartForeground(Service service, int id, Notification notification, int foregroundServiceType)
            => service.StartForeground(id, notification);
    }
}
