// Stand-in of Android for this project: Android.Runtime's IJavaObject, an object with a JNI handle.
namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
