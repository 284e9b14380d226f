/*
 * Publishes an already prepared message for the current tenant, using the MessageId carried by the
 * token from the prepare step.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply
{
    public class PublishNewMessage : IAsyncMethod
    {
        private readonly ITenantProvider tenantProvider;
        private readonly IApiService api;
        private readonly MessageAttachmentsToken tokens;
        
        public PublishNewMessage(ITenantProvider tenantProvider, IApiService api, MessageAttachmentsToken tokens)
        {
            this.tenantProvider = tenantProvider;
            this.api = api;
            this.tokens = tokens;
        }

        public async Task InvokeAsync(CancellationToken ct)
        {
            // Does no more than publish; clearing the editor is left to the calling send
            // operation.
            await api.Messages.PublishAsync(tenantProvider.Current.Id, tokens.MessageId, ct);
        }
    }
}
