/*
 * Declares the tenant-scoped messaging calls. Every method takes the Tenant first and a
 * CancellationToken last, and the list calls return paged TakeResult values shaped by optional
 * TakeOptions.
 */
using System.Net;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.BusinessLogic.Messages.HttpService.Interface
{
    public interface IMessagingSystemHttpService
    {
        Task<TakeResult<Message>> GetMessagesAsync(Tenant tenant, byte messageType, TakeOptions? options,
            CancellationToken ct);

        Task<TakeResult<UserInfo>> GetReceiversAsync(Tenant current, string query, TakeOptions? options,
            CancellationToken ct);

        /// <summary>
        /// Reports the outcome as the raw HttpStatusCode rather than as a bool.
        /// </summary>
        Task<HttpStatusCode> SendMessageAsync(Tenant tenant, Message message, CancellationToken ct);

        Task<int> GetUnreadMessagesCountAsync(Tenant current, CancellationToken ct);

        Task<TakeResult<Message>> GetMessageThreadAsync(Tenant current, int messageId, TakeOptions? options,
            CancellationToken ct);

        /// <summary>
        /// Completes without a result value, so success is signalled only by the task finishing.
        /// </summary>
        Task DeleteMessageAsync(Tenant tenant, int messageId, CancellationToken ct);
    }
}
