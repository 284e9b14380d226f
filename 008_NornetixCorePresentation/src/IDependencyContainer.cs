/*
 * Declares a parameterless generic factory, and a lifecycle that reports whether it is active and
 * holds observers with start and stop callbacks.
 */
namespace Nornetix.Core.Presentation
{
    public interface IFactory<T>
    {
        T Create();
    }

    public interface ILifecyle
    {
        bool Active { get; }

        void AddObserver(ILifecycleObserver observer);
        void RemoveObserver(ILifecycleObserver observer);
    }

    public interface ILifecycleObserver
    {
        void OnStart();
        void OnStop();
    }
}
