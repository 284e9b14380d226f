using System.Net;
using Nornetix.Core.BusinessLogic.NotificationSystem.Models;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Notifications;

namespace Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemHttpService.Interface
{
    /// <summary>
    /// HTTP layer for notifications; each write returns the raw status code so the service layer
    /// can turn it into a bool.
    /// </summary>
    public interface INotificationSystemHttpService
    {
        /// <summary>
        /// Saves changes in the notification state.
        /// </summary>
        Task<HttpStatusCode> SaveNotificationChangesAsync(Tenant tenant, IEnumerable<NotificationChangesData> notificationChangesData, CancellationToken ct);

        /// <summary>
        /// Gets a list of active notifications for a user.
        /// </summary>
        Task<TakeResult<NotificationInfo>> GetActiveNotificationsAsync(Tenant tenant, byte notificationType, TakeOptions? options, CancellationToken ct);

        /// <summary>
        /// Gets a list of notification sources for a user.
        /// </summary>
        Task<IEnumerable<NotificationSourceInfo>> GetNotificationSourcesInfoAsync(Tenant tenant, CancellationToken ct);

        /// <summary>
        /// Subscribe user to channel
        /// </summary>
        Task<HttpStatusCode> SubsribeUserToChannelAsync(Tenant tenant, SubscribeToChannelRequest subscribeToChannelRequest, CancellationToken ct);

        /// <summary>
        /// Change subscribe state channel
        /// </summary>
        Task<HttpStatusCode> ChangeSubscribeStateAsync(Tenant tenant, ChangeSubscribeStateRequest subscribeToChannelRequest, CancellationToken ct);

        /// <summary>
        /// Updates Studyplan daily subscribe time
        /// </summary>
        Task<HttpStatusCode> UpdateStudyplanDailyTime(Tenant tenant, UpdateStudyplanDailyTimeRequest updateStudyplanDailyTimeRequest, CancellationToken ct);
    }
}
