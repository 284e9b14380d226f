/*
 * Sends a new message from the message editor in three steps: prepare it to get a token, upload
 * attachments against that token, then publish. The token is kept in a field across calls. When
 * uploads fail, a retry skips preparation and runs the attach step again against the same prepared
 * message. The token is cleared after a successful publish or by DiscardFailedOperation. Inputs
 * are blocked and IsBusy is set while the send runs; each return and each caught failure unblocks
 * them and clears IsBusy.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using static Nornetix.Core.Presentation.Common.Methods.AsyncMethodExtensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class SendNewMessageWithAttachments : ISendMessageOperation
{
    private readonly MessageEditorViewModel messageEditorViewModel;
    private readonly ITenantProvider tenantProvider;
    private readonly IApiService api;
    private readonly IFileUploadService fileUploadService;
    private readonly ILogger logger = CrossCutting.ObjectFactory.Instance.Get<ILogger>();

    /// <summary>
    /// Null until preparation succeeds. Once set, it holds the prepared message that later steps
    /// and retries use.
    /// </summary>
    private MessageAttachmentsToken? tokens;
    
    public SendNewMessageWithAttachments(
        MessageEditorViewModel messageEditorViewModel,
        ITenantProvider tenantProvider,
        IApiService api,
        IFileUploadService fileUploadService)
    {
        this.messageEditorViewModel = messageEditorViewModel;
        this.tenantProvider = tenantProvider;
        this.api = api;
        this.fileUploadService = fileUploadService;
    }
    
    public async Task<ISendMessageOperation.Result> InvokeAsync(CancellationToken ct)
    {
        messageEditorViewModel.IsBusy = true;
        new BlockInputsAndButtons(messageEditorViewModel).Invoke();
        try
        {
            // Skipped on a retry, so a second message is not prepared for the same send.
            if (tokens is null)
            {
                PrepareNewMessage prepareOperation;
                await new PrepareNewMessage(
                        new NewMessageFromMessageEditor(messageEditorViewModel),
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
        catch (Exception e)
        {
            logger.Debug($"Error appears during preparation. {e}");
            new UnblockInputsAndButtons(messageEditorViewModel).Invoke();
            messageEditorViewModel.IsBusy = false;
            // The inputs are restored before rethrowing, so the caller can report the error while
            // the editor stays usable.
            throw;
        }

        await new AttachAllNotAttachedItems(
                messageEditorViewModel.Attachments,
                new MessageAttachmentsApi(api, tenantProvider, tokens!), fileUploadService)
           .HandleUnauthorized()
           .FailSafe()
           .InvokeAsync(ct);

        // Upload failures are judged from each attachment's state afterwards, not from an
        // exception. When any item is in Error, the token is kept so a retry can reuse the
        // prepared message.
        if (messageEditorViewModel.Attachments.All.Any(x => x.State.GetOrDefault() == UploadingState.Error))
        {
            new UnblockInputsAndButtons(messageEditorViewModel).Invoke();
            messageEditorViewModel.IsBusy = false;
            return ISendMessageOperation.Result.FailedToAttach;
        }
        
        try
        {
            await new PublishNewMessage(tenantProvider, api, tokens)
               .HandleUnauthorized()
               .InvokeAsync(ct);
            
            // Cleared only after publishing succeeds. If publishing fails, the token survives and
            // a retry goes straight to attaching and publishing.
            tokens = null;
            new UnblockInputsAndButtons(messageEditorViewModel).Invoke();
            new CleanUpAttachmentsAndInput(messageEditorViewModel).Invoke();
            messageEditorViewModel.IsBusy = false;
            return ISendMessageOperation.Result.Ok;
        }
        catch (Exception e)
        {
            logger.Debug($"Error appears during publishing. {e}");
            new UnblockInputsAndButtons(messageEditorViewModel).Invoke();
            messageEditorViewModel.IsBusy = false;
            throw;
        }
    }

    /// <summary>
    /// Drops the prepared message so the next InvokeAsync prepares again, and clears the editor's
    /// attachments and text. IsBusy is not changed here.
    /// </summary>
    public void DiscardFailedOperation()
    {
        tokens = null;
        new UnblockInputsAndButtons(messageEditorViewModel).Invoke();
        new CleanUpAttachmentsAndInput(messageEditorViewModel).Invoke();
    }
}
