/*
 * Client for a tenant's messaging API: paged reads of messages, of a message thread and of
 * possible receivers, an unread count, sending and deleting. Every method resolves its path
 * through tenant.Url and awaits the base class's ExecuteRequestToProtectedUrl. The three list
 * reads pass TakeOptions through AddTakeOptions before adding their own filter and return a
 * TakeResult page.
 */
using System.Threading;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Messages.HttpService.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Data.Users;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.MessagingSystem.Implementation
{
    public class MessagingSystemHttpService : BaseHttpService, IMessagingSystemHttpService
    {
        public MessagingSystemHttpService(IClient client)
            : base(client)
        {
        }

        public async Task DeleteMessageAsync(Tenant tenant, int messageId, CancellationToken ct)
        {
            // The message id is part of the path; nothing is returned, so neither status nor body
            // reaches the caller.
            var request = new RestRequest(tenant.Url($"api/messagingsystem/messages/{messageId}"), HttpMethod.Delete);

            await ExecuteRequestToProtectedUrl(request, ct);
        }

        public async Task<TakeResult<Message>> GetMessagesAsync(Tenant tenant, byte messageType, TakeOptions options, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/messagingsystem/messages"), HttpMethod.Get);
            request.AddTakeOptions(options);
            // messageType is a byte added as a plain parameter, which on this GET becomes a query
            // value next to the paging options.
            request.AddParameter("messageType", messageType);

            var resp = await ExecuteRequestToProtectedUrl<TakeResult<Message>>(request, ct);
            return resp.Data;
        }

        public async Task<TakeResult<Message>> GetMessageThreadAsync(Tenant tenant, int messageId, TakeOptions options, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/messagingsystem/messages/thread"), HttpMethod.Get);
            request.AddTakeOptions(options);
            request.AddParameter("messageId", messageId);

            var resp = await ExecuteRequestToProtectedUrl<TakeResult<Message>>(request, ct);
            return resp.Data;
        }

        public async Task<TakeResult<UserInfo>> GetReceiversAsync(Tenant tenant, string query, TakeOptions options, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/messagingsystem/messagereceivers"), HttpMethod.Get);
            request.AddTakeOptions(options);
            // The search text in query is added as it stands, alongside the paging options.
            request.AddParameter("query", query);

            var resp = await ExecuteRequestToProtectedUrl<TakeResult<UserInfo>>(request, ct);
            return resp.Data;
        }

        public async Task<int> GetUnreadMessagesCountAsync(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/messagingsystem/messages/unreadcount"), HttpMethod.Get);

            // The response body is deserialized straight into an int and returned.
            var resp = await ExecuteRequestToProtectedUrl<int>(request, ct);
            return resp.Data;
        }

        public async Task<HttpStatusCode> SendMessageAsync(Tenant tenant, Message message, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/messagingsystem/messages"), HttpMethod.Post);
            // The message is added with AddBody rather than AddJsonBody, so the client's
            // configured serializer shapes it; only the status code is returned.
            request.AddBody(message);

            var resp = await ExecuteRequestToProtectedUrl(request, ct);
            return resp.StatusCode;
        }
    }
}
