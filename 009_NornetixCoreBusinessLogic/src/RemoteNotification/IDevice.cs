/*
 * Provides the device hooks for remote notifications, with the token exposed as an observable.
 */
namespace Nornetix.Core.BusinessLogic.RemoteNotification
{
    public interface IDevice
    {
        IObservable<string> Token { get; }

        void RegisterForRemoteNotifications();

        void UnregisterForRemoteNotifications();
    }
}
