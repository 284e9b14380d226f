/*
 * Client for a tenant's notification API: a paged read of active notifications, a read of
 * notification sources, and writes that save notification changes, subscribe to a channel, change
 * subscription state and update the study plan's daily time. Reads return the deserialized Data,
 * while every write returns only the HTTP status code. Writes send one request object with
 * AddBody, using PUT for saving changes and subscribing and POST for the other two, and all their
 * paths end in a slash.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.NotificationSystem.Models;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemHttpService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.NotificationSystem.Implementation
{
    public class NotificationSystemHttpService : BaseHttpService, INotificationSystemHttpService
    {
        public NotificationSystemHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<TakeResult<NotificationInfo>> GetActiveNotificationsAsync(Tenant tenant,
                                                                                     byte notificationType,
                                                                                     TakeOptions options,
                                                                                     CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/notificationsystem/activenotifications"), HttpMethod.Get);
            request.AddTakeOptions(options);
            // notificationType is a byte added after the paging options; on this GET both become
            // query values.
            request.AddParameter("notificationType", notificationType);

            var resp = await ExecuteRequestToProtectedUrl<TakeResult<NotificationInfo>>(request, ct);
            return resp.Data;
        }

        public async Task<HttpStatusCode> SaveNotificationChangesAsync(Tenant tenant,
                                                                       IEnumerable<NotificationChangesData> notificationChangesData,
                                                                       CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/notificationsystem/notificationchangesdata/"), HttpMethod.Put);
            // The whole collection of changes is one PUT body, so all of them travel together in a
            // single request.
            request.AddBody(notificationChangesData);

            var resp = await ExecuteRequestToProtectedUrl(request, ct);
            return resp.StatusCode;
        }

        public async Task<HttpStatusCode> SubsribeUserToChannelAsync(Tenant tenant,
                                                                       SubscribeToChannelRequest subscribeToChannelRequest,
                                                                       CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/notificationsystem/subscribetochannel/"), HttpMethod.Put);
            // Same shape as SaveNotificationChangesAsync: one request object as the PUT body, and
            // the status code back.
            request.AddBody(subscribeToChannelRequest);

            var resp = await ExecuteRequestToProtectedUrl(request, ct);
            return resp.StatusCode;
        }

        public async Task<IEnumerable<NotificationSourceInfo>> GetNotificationSourcesInfoAsync(Tenant tenant, CancellationToken ct)
        {
            // Takes nothing beyond the tenant and returns the sources deserialized from the
            // response body.
            var request = new RestRequest(tenant.Url("api/notificationsystem/notificationsourcesinfo"), HttpMethod.Get);

            var resp = await ExecuteRequestToProtectedUrl<IEnumerable<NotificationSourceInfo>>(request, ct);
            return resp.Data;
        }

        public async Task<HttpStatusCode> ChangeSubscribeStateAsync(Tenant tenant, ChangeSubscribeStateRequest subscribeToChannelRequest, CancellationToken ct)
        {
            // The parameter named subscribeToChannelRequest holds a ChangeSubscribeStateRequest,
            // which is posted as the body; only the status code is returned.
            var request = new RestRequest(tenant.Url($"api/notificationsystem/changesubscribestate/"), HttpMethod.Post);
            request.AddBody(subscribeToChannelRequest);

            var resp = await ExecuteRequestToProtectedUrl(request, ct);
            return resp.StatusCode;
        }

        public async Task<HttpStatusCode> UpdateStudyplanDailyTime(Tenant tenant, UpdateStudyplanDailyTimeRequest updateStudyplanDailyTimeRequest, CancellationToken ct)
        {
            // Posts the daily-time request object as the body and returns only the status code.
            var request = new RestRequest(tenant.Url($"api/notificationsystem/updatestudyplandailytime/"), HttpMethod.Post);
            request.AddBody(updateStudyplanDailyTimeRequest);

            var resp = await ExecuteRequestToProtectedUrl(request, ct);
            return resp.StatusCode;
        }
    }
}
