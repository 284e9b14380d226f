/*
 * Exposes one call, UpdateUnreadedCount, which takes no parameters and returns nothing.
 */
namespace Nornetix.Core.BusinessLogic.RemoteNotification
{
    public interface INotificationBadgeService
    {
        void UpdateUnreadedCount();
    }
}
