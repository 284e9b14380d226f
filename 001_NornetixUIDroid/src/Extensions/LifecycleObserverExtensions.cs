/*
 * Registers an observer with a lifecycle and returns that same observer, so it can be created and
 * attached in one expression.
 */
using AndroidX.Lifecycle;

namespace Nornetix.UI.Droid.Extensions
{
    public static class LifecycleObserverExtensions
    {
        public static T AttachTo<T>(this T observer, Lifecycle lifecycle) where T : ILifecycleObserver
        {
            lifecycle.AddObserver(observer);

            return observer;
        }
    }
}
