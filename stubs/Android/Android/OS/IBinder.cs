// Stand-in of Android for this project: android.os.IBinder, a token (a view's window token).
namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject
    {
    }
}
