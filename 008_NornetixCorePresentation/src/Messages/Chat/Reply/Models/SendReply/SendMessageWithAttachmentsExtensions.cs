/*
 * Runs a send operation and turns its outcome into user feedback. A failed attachment shows a
 * retry prompt built over the same operation, and any exception is passed to ExceptionHandler and
 * logged instead of being rethrown.
 */
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public static class SendMessageWithAttachmentsExtensions
{
    public static async Task InvokeAndHandleRetryAsync(this ISendMessageOperation self, IAttachmentsInputViewModel input, IAlertPresenter alertPresenter, ILogger logger)
    {
        try
        {
            // CancellationToken.None means this send cannot be cancelled once started.
            var result = await self.InvokeAsync(CancellationToken.None);
            if (result == ISendMessageOperation.Result.FailedToAttach)
            {
                logger.Debug("Could not send a reply. Failed to attach.");
                // The prompt receives this same operation instance, so a retry reuses whatever
                // prepared state the operation kept.
                new SendMessageErrorPrompt(input, alertPresenter, self).Show();
            }
            else
            {
                logger.Debug("Message sent correctly.");
            }
        }
        catch (Exception e)
        {
            ExceptionHandler.Handle(e, true);
            logger.Debug($"Error while sending message {e}");
        }
    }

    /// <summary>
    /// Wraps the operation as an IAsyncMethod whose result is the send outcome.
    /// </summary>
    public static IAsyncMethod<ISendMessageOperation.Result> ToAsyncMethod(this ISendMessageOperation self)
        => IAsyncMethod.Create(async (ct) => await self.InvokeAsync(ct));
}
