using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

/// <summary>
/// Publishes a prepared reply, then reloads the rest of the thread so the new reply appears.
/// </summary>
public class PublishReply : IAsyncMethod
{
    private readonly ITenantProvider tenantProvider;
    private readonly IApiService api;
    private readonly MessageAttachmentsToken tokens;
    private readonly MessageItemViewModelCollection thread;

    public PublishReply(
        ITenantProvider tenantProvider,
        IApiService api,
        MessageAttachmentsToken tokens,
        MessageItemViewModelCollection thread)
    {
        this.tenantProvider = tenantProvider;
        this.api = api;
        this.tokens = tokens;
        this.thread = thread;
    }

    public async Task InvokeAsync(CancellationToken ct)
    {
        // Publishing comes first. If the reload afterwards throws, the reply is already published.
        await api.Messages.PublishAsync(tenantProvider.Current.Id, tokens.MessageId, ct);
        // A failed reload is not reported to the caller, so the published reply is treated as sent
        // and its tokens are cleared rather than reused.
        try
        {
            await thread.TryLoadRemains(true);
        }
        catch (Exception)
        {
        }
    }
}
