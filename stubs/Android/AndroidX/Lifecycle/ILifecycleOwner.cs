// Stand-in of Android for this project: androidx.lifecycle's LifecycleOwner and observers.
namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner : Android.Runtime.IJavaObject
    {
        Lifecycle Lifecycle { get; }
    }

    public interface ILifecycleObserver : Android.Runtime.IJavaObject
    {
    }

    public interface IDefaultLifecycleObserver : ILifecycleObserver
    {
        void OnCreate(ILifecycleOwner owner)
        {
        }

        void OnStart(ILifecycleOwner owner)
        {
        }

        void OnResume(ILifecycleOwner owner)
        {
        }

        void OnPause(ILifecycleOwner owner)
        {
        }

        void OnStop(ILifecycleOwner owner)
        {
        }

        void OnDestroy(ILifecycleOwner owner)
        {
        }
    }

    public interface ILifecycleEventObserver : ILifecycleObserver
    {
        void OnStateChanged(ILifecycleOwner source, Lifecycle.Event e);
    }
}
