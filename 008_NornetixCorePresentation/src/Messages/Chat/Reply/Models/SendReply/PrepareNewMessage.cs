/*
 * Asks the messages API to prepare a new message for the current tenant, and keeps the returned
 * attachments token in Result for the upload and publish steps.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply
{
    public class PrepareNewMessage : IAsyncMethod<MessageAttachmentsToken>
    {
        private readonly IScalar<NewMessage> newMessage;
        private readonly ITenantProvider tenantProvider;
        private readonly IApiService api;

        public PrepareNewMessage(
            IScalar<NewMessage> newMessage,
            ITenantProvider tenantProvider,
            IApiService api)
        {
            this.newMessage = newMessage;
            this.tenantProvider = tenantProvider;
            this.api = api;
        }

        public async Task InvokeAsync(CancellationToken ct)
        {
            // The message is read from the scalar here, when the call runs, not at construction,
            // so later edits are included.
            Result = await api.Messages.PrepareNewMessageAsync(tenantProvider.Current.Id, newMessage.Value, ct);
        }

        /// <summary>
        /// Set only after InvokeAsync completes. Read before then it is still null, despite the
        /// null-forgiving initialiser.
        /// </summary>
        public MessageAttachmentsToken Result { get; private set; } = null!;
    }
}
