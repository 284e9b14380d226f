// Stand-in of Android for this project: java.lang.Runnable.
namespace Java.Lang
{
    public interface IRunnable : Android.Runtime.IJavaObject
    {
        void Run();
    }
}
