/*
 * Forwards each messaging operation to the injected HTTP service and passes Tenant.Current as the
 * tenant on every call. The class keeps no state apart from that service. Only SendMessageAsync
 * adds logic of its own, turning the returned HTTP status into a boolean.
 */
using Nornetix.Core.BusinessLogic.Messages.HttpService.Interface;
using Nornetix.Core.BusinessLogic.Messages.Service.Interface;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Messages.Service.Implementation
{
    public class MessagingSystemService : IMessagingSystemService
    {
        private readonly IMessagingSystemHttpService _messagingSystemHttpService;

        public MessagingSystemService(IMessagingSystemHttpService messagingSystemHttpService)
        {
            _messagingSystemHttpService = messagingSystemHttpService;
        }

        /// <summary>
        /// Returns the HTTP service's task directly instead of awaiting it, so the caller awaits
        /// the underlying request itself.
        /// </summary>
        public Task DeleteMessageAsync(int messageId, CancellationToken ct)
        {
            return _messagingSystemHttpService
                .DeleteMessageAsync(Tenant.Current, messageId, ct);
        }

        public async Task<TakeResult<Message>> GetMessagesAsync(byte messageType, TakeOptions options, CancellationToken ct)
        {
            return await _messagingSystemHttpService.GetMessagesAsync(Tenant.Current, messageType, options, ct);
        }

        public async Task<TakeResult<Message>> GetMessageThreadAsync(int messageId, TakeOptions options, CancellationToken ct)
        {
            return await _messagingSystemHttpService.GetMessageThreadAsync(Tenant.Current, messageId, options, ct);
        }

        public async Task<TakeResult<Data.Users.UserInfo>> GetReceiversAsync(string query, TakeOptions options, CancellationToken ct)
        {
            return await _messagingSystemHttpService.GetReceiversAsync(Tenant.Current, query, options, ct);
        }


        public async Task<int> GetUnreadMessagesCountAsync(CancellationToken ct)
        {
            return await _messagingSystemHttpService.GetUnreadMessagesCountAsync(Tenant.Current, ct);
        }

        /// <summary>
        /// Reports success only for exactly HttpStatusCode.OK. Any other status, including other
        /// 2xx codes such as 201 Created or 204 NoContent, produces false.
        /// </summary>
        public async Task<bool> SendMessageAsync(Message message, CancellationToken ct)
        {
            var successResult = true;
            var statusResult = await _messagingSystemHttpService.SendMessageAsync(Tenant.Current, message, ct);
            if (statusResult != HttpStatusCode.OK)
                successResult = false;

            return successResult;
        }
    }
}
