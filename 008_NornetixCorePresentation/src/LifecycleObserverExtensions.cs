/*
 * Lets an observer register itself with a lifecycle by calling that lifecycle's AddObserver.
 */
namespace Nornetix.Core.Presentation
{
    public static class LifecycleObserverExtensions
    {
        public static void Watch(this ILifecycleObserver observer, ILifecyle lifecycle)
        {
            lifecycle.AddObserver(observer);
        }
    }
}
