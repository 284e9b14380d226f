/*
 * Sends a reply in a message thread in three steps: prepare a reply to the original message to get
 * a token, upload attachments against that token, then publish and reload the thread. The token is
 * kept in a field across calls, so a retry after failed uploads skips preparation and reuses the
 * same prepared reply. It is cleared after a successful publish or by DiscardFailedOperation.
 * Inputs are blocked while the send runs and unblocked on each return and each caught failure.
 * Unlike the new-message flow, IsBusy is never set.
 */
using System.Reactive.Disposables;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using static Nornetix.Core.Presentation.Common.Methods.AsyncMethodExtensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class SendReplyWithAttachments : ISendMessageOperation
{
    private readonly MessageReplyViewModel messageReplyViewModel;
    private readonly CompositeDisposable subscription;
    private readonly ITenantProvider tenantProvider;
    private readonly IApiService api;
    private readonly MessageItemViewModelCollection thread;
    private readonly ILoggedInUser currentUser;
    private readonly IFileUploadService fileUploadService;
    private readonly ILogger logger = CrossCutting.ObjectFactory.Instance.Get<ILogger>();

    /// <summary>
    /// Null until preparation succeeds. Once set, it holds the prepared reply that later steps and
    /// retries use.
    /// </summary>
    private MessageAttachmentsToken? tokens;
    
    public SendReplyWithAttachments(
        MessageReplyViewModel messageReplyViewModel,
        CompositeDisposable subscription,
        ITenantProvider tenantProvider,
        IApiService api,
        MessageItemViewModelCollection thread,
        ILoggedInUser currentUser,
        IFileUploadService fileUploadService)
    {
        this.messageReplyViewModel = messageReplyViewModel;
        this.subscription = subscription;
        this.tenantProvider = tenantProvider;
        this.api = api;
        this.thread = thread;
        this.currentUser = currentUser;
        this.fileUploadService = fileUploadService;
    }
    
    public async Task<ISendMessageOperation.Result> InvokeAsync(CancellationToken ct)
    {
        new BlockInputsAndButtons(messageReplyViewModel).Invoke();
        try
        {
            // Skipped on a retry, so the same reply is not prepared twice.
            if (tokens is null)
            {
                PrepareReply prepareOperation;
                await new PrepareReply(
                        messageReplyViewModel,
                        tenantProvider,
                        api)
                    .As(out prepareOperation)
                    .HandleUnauthorized()
                    .InvokeAsync(ct);
                // As(out) captured the inner instance, so its Result can be read after the wrapped
                // call has finished.
                tokens = prepareOperation.Result;
            }
        }
        catch
        {
            logger.Debug("Error appears during preparation.");
            new UnblockInputsAndButtons(messageReplyViewModel).Invoke();
            // The inputs are unblocked before rethrowing, so the caller's handler can report the
            // error while the reply box stays usable.
            throw;
        }

        await new AttachAllNotAttachedItems(
                messageReplyViewModel.Attachments,
                new MessageAttachmentsApi(api, tenantProvider, tokens!), fileUploadService)
            .HandleUnauthorized()
            .FailSafe()
            .InvokeAsync(ct);

        // Upload failures are judged from each attachment's state, not from an exception. When any
        // item is in Error, the token is kept for the retry offered to the user.
        if (messageReplyViewModel.Attachments.All.Any(x => x.State.GetOrDefault() == UploadingState.Error))
        {
            new UnblockInputsAndButtons(messageReplyViewModel).Invoke();
            return ISendMessageOperation.Result.FailedToAttach;
        }
        
        try
        {
            // PublishReply also reloads the thread and ignores errors from that reload, so a
            // published reply still returns Ok even if it does not yet appear.
            await new PublishReply(tenantProvider, api, tokens, thread)
                .HandleUnauthorized()
                .InvokeAsync(ct);
            
            // Cleared only after publishing succeeds. If publishing fails, the token survives and
            // a retry goes straight to attaching and publishing.
            tokens = null;
            new UnblockInputsAndButtons(messageReplyViewModel).Invoke();
            new CleanUpAttachmentsAndInput(messageReplyViewModel).Invoke();
            return ISendMessageOperation.Result.Ok;
        }
        catch (Exception e)
        {
            logger.Debug($"Error appears during publishing. {e}");
            new UnblockInputsAndButtons(messageReplyViewModel).Invoke();
            throw;
        }
    }

    /// <summary>
    /// Drops the prepared reply so the next InvokeAsync prepares again, and clears the reply's
    /// attachments and text.
    /// </summary>
    public void DiscardFailedOperation()
    {
        tokens = null;
        new UnblockInputsAndButtons(messageReplyViewModel).Invoke();
        new CleanUpAttachmentsAndInput(messageReplyViewModel).Invoke();
    }
}
