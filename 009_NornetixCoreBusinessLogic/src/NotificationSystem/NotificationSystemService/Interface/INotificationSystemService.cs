using Nornetix.Core.BusinessLogic.NotificationSystem.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Notifications;

namespace Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface
{
    /// <summary>
    /// Tenant-free notification service; writes report success as a bool instead of a status code.
    /// </summary>
    public interface INotificationSystemService
    {
        /// <summary>
        /// Saves changes in the notification state.
        /// </summary>
        Task<bool> SaveNotificationChanges(IEnumerable<NotificationChangesData> notificationChangesData, CancellationToken ct);

        /// <summary>
        /// Gets a list of active notifications for a user.
        /// </summary>
        Task<TakeResult<NotificationInfo>> GetActiveNotificationsAsync(byte notificationType, TakeOptions? options, CancellationToken ct);

        /// <summary>
        /// Gets a list of notification sources for a user.
        /// </summary>
        Task<IEnumerable<NotificationSourceInfo>> GetNotificationSourcesInfoAsync(CancellationToken ct);

        /// <summary>
        /// Subscribes a user to a channel.
        /// </summary>
        /// <param name="subscribeToChannelRequest">Type of subscription and UserInfo</param>
        Task<bool> SubsribeUserToChannelAsync(SubscribeToChannelRequest subscribeToChannelRequest, CancellationToken ct);

        /// <summary>
        /// Change subscribe state in a subscription channel.
        /// </summary>
        /// <param name="changeSubscribeStateRequest">Type of subscription, Channel and Flag(IsUnSubscribe)</param>
        Task<bool> ChangeSubscribeStateAsync(ChangeSubscribeStateRequest changeSubscribeStateRequest, CancellationToken ct);

        /// <summary>
        /// Updates Studyplan daily subscribe time
        /// </summary>
        Task<bool> UpdateStudyplanDailyTime(UpdateStudyplanDailyTimeRequest updateStudyplanDailyTimeRequest, CancellationToken ct);

        /// <summary>
        /// Delete notification
        /// </summary>
        Task<bool> Delete(Guid notificationGuid);

        /// <summary>
        /// Marks a notification as read.
        /// </summary>
        Task<bool> MarkAsRead(Guid notificationGuid);
    }
}
