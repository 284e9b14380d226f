/*
 * Prepares a reply to the view model's original message through the messages API, and keeps the
 * returned attachments token in Result.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class PrepareReply : IAsyncMethod<MessageAttachmentsToken>
{
    private readonly MessageReplyViewModel viewModel;
    private readonly ITenantProvider tenantProvider;
    private readonly IApiService api;

    public PrepareReply(
        MessageReplyViewModel viewModel,
        ITenantProvider tenantProvider,
        IApiService api)
    {
        this.viewModel = viewModel;
        this.tenantProvider = tenantProvider;
        this.api = api;
    }

    public async Task InvokeAsync(CancellationToken ct)
    {
        // The text, and whether any attachment exists, are read from the view model at the moment
        // of the call.
        var tokens = await api.Messages.PrepareAsync(
            tenantProvider.Current.Id,
            viewModel.OriginalMessageId,
            new MessageReply
            {
                Text = viewModel.Message.CurrentValue,
                AttachmentsExpected = viewModel.Attachments.Any.Value
            },
            ct);
        Result = tokens;
    }

    /// <summary>
    /// Set only after InvokeAsync completes. Read before then it is still null, despite the
    /// null-forgiving initialiser.
    /// </summary>
    public MessageAttachmentsToken Result { get; private set; } = null!;
}
