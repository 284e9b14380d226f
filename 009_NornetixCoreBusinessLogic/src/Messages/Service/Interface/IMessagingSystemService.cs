/*
 * Holds the same messaging operations as the HTTP-level interface but without the Tenant
 * parameter, so callers pass only the request data and a CancellationToken.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.BusinessLogic.Messages.Service.Interface
{
    public interface IMessagingSystemService
    {
        Task<TakeResult<Message>> GetMessagesAsync(byte messageType, TakeOptions? options, CancellationToken ct);

        Task<TakeResult<UserInfo>> GetReceiversAsync(string query, TakeOptions? options, CancellationToken ct);

        /// <summary>
        /// Returns a bool where the HTTP-level send returns an HttpStatusCode.
        /// </summary>
        Task<bool> SendMessageAsync(Message message, CancellationToken ct);

        Task<int> GetUnreadMessagesCountAsync(CancellationToken ct);

        Task<TakeResult<Message>> GetMessageThreadAsync(int messageId, TakeOptions? options, CancellationToken ct);

        Task DeleteMessageAsync(int messageId, CancellationToken ct);
    }
}
