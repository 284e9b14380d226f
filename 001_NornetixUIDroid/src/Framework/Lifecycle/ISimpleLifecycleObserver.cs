/*
 * Gives every IDefaultLifecycleObserver callback an empty default body, so an implementer supplies
 * only the lifecycle events it needs. The bodies are explicit implementations, reached through
 * IDefaultLifecycleObserver.
 */
using AndroidX.Lifecycle;

namespace Nornetix.UI.Droid.Framework.Lifecycle
{
    public interface ISimpleLifecycleObserver : IDefaultLifecycleObserver
    {
        void IDefaultLifecycleObserver.OnCreate(ILifecycleOwner owner)
        {
        }

        void IDefaultLifecycleObserver.OnDestroy(ILifecycleOwner owner)
        {
        }

        void IDefaultLifecycleObserver.OnPause(ILifecycleOwner owner)
        {
        }

        void IDefaultLifecycleObserver.OnResume(ILifecycleOwner owner)
        {
        }

        void IDefaultLifecycleObserver.OnStart(ILifecycleOwner owner)
        {
        }

        void IDefaultLifecycleObserver.OnStop(ILifecycleOwner owner)
        {
        }
    }
}
