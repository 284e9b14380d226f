/*
 * Gives the app notification operations scoped to the current tenant by wrapping the HTTP
 * notification service. Every call reads Tenant.Current when it is made and hands it to the HTTP
 * layer along with the caller's arguments. Reads return the HTTP service's task unchanged; writes
 * await a status code and report true only for exactly 200 OK. Delete and MarkAsRead are one-item
 * state changes that go through SetState and then SaveNotificationChanges.
 */
using System.Net;
using Nornetix.Core.BusinessLogic.NotificationSystem.Enums;
using Nornetix.Core.BusinessLogic.NotificationSystem.Models;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemHttpService.Interface;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Notifications;

namespace Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Implementation
{
    /// <summary>
    /// Notification calls for the current tenant; a write succeeds when the server answers 200 OK.
    /// </summary>
    public class NotificationSystemService : INotificationSystemService
    {
        private readonly INotificationSystemHttpService _notificationSystemHttpService;

        public NotificationSystemService(INotificationSystemHttpService notificationSystemHttpService)
        {
            _notificationSystemHttpService = notificationSystemHttpService;
        }

        public async Task<bool> SaveNotificationChanges(IEnumerable<NotificationChangesData> notificationChangesData, CancellationToken ct)
        {
            var result = await _notificationSystemHttpService.SaveNotificationChangesAsync(Tenant.Current, notificationChangesData, ct);
            // Only 200 counts, so a 204 No Content or 201 Created answer yields false, and callers
            // such as the notifications list then keep their local state.
            return result == HttpStatusCode.OK;
        }

        public Task<TakeResult<NotificationInfo>> GetActiveNotificationsAsync(byte notificationType, TakeOptions? options, CancellationToken ct)
        {
            // Options may be null; they are passed on as given, so what null means is up to the
            // HTTP service.
            return _notificationSystemHttpService.GetActiveNotificationsAsync(Tenant.Current, notificationType, options, ct);
        }

        public Task<IEnumerable<NotificationSourceInfo>> GetNotificationSourcesInfoAsync(CancellationToken ct)
        {
            return _notificationSystemHttpService.GetNotificationSourcesInfoAsync(Tenant.Current, ct);
        }

        public async Task<bool> SubsribeUserToChannelAsync(SubscribeToChannelRequest subscribeToChannelRequest, CancellationToken ct)
        {
            var result = await _notificationSystemHttpService.SubsribeUserToChannelAsync(Tenant.Current, subscribeToChannelRequest, ct);
            return result == HttpStatusCode.OK;
        }

        public async Task<bool> ChangeSubscribeStateAsync(ChangeSubscribeStateRequest changeSubscribeStateRequest, CancellationToken ct)
        {
            var result = await _notificationSystemHttpService.ChangeSubscribeStateAsync(Tenant.Current, changeSubscribeStateRequest, ct);
            return result == HttpStatusCode.OK;
        }

        public async Task<bool> UpdateStudyplanDailyTime(UpdateStudyplanDailyTimeRequest updateStudyplanDailyTimeRequest, CancellationToken ct)
        {
            var result = await _notificationSystemHttpService.UpdateStudyplanDailyTime(Tenant.Current, updateStudyplanDailyTimeRequest, ct);
            return result == HttpStatusCode.OK;
        }

        public Task<bool> Delete(Guid notificationGuid)
        {
            // Deletion is a change of state to Deleted on the server, not a separate call.
            return SetState(notificationGuid, NotificationState.Deleted);
        }

        public Task<bool> MarkAsRead(Guid notificationGuid)
        {
            return SetState(notificationGuid, NotificationState.Viewed);
        }

        /// <summary>
        /// Builds a batch holding one change for the given notification.
        /// </summary>
        private Task<bool> SetState(Guid notificationGuid, NotificationState state)
        {
            var change = new NotificationChangesData { NotificationGuid = notificationGuid, NotificationState = state };
            // With CancellationToken.None the caller can't cancel a state change once it has
            // started, since Delete and MarkAsRead take no token.
            return SaveNotificationChanges(new[] { change }, CancellationToken.None);
        }
    }
}
