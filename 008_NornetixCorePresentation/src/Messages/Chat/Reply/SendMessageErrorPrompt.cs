/*
 * Builds the prompt shown when a reply was not sent because some attachments failed. It offers
 * three choices: retry, resend without the failed attachments, or discard.
 */
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class SendMessageErrorPrompt
{
    private readonly IAlertPresenter alertPresenter;

    /// <summary>
    /// The button titles are public constants, so other code can refer to each choice by the same
    /// text.
    /// </summary>
    public const string TryAgain = "Try again and send";
    public const string DiscardAttachments = "Discard failed attachments and send";
    public const string Discard = "Discard";

    private readonly CrossCutting.Logging.ILogger logger = CrossCutting.ObjectFactory.Instance.Get<CrossCutting.Logging.ILogger>();

    public SendMessageErrorPrompt(
        IAttachmentsInputViewModel reply,
        IAlertPresenter alertPresenter,
        ISendMessageOperation sendMessageWithAttachments)
    {
        this.alertPresenter = alertPresenter;

        // The prompt is built once in the constructor, and every button reuses the same reply and
        // send operation.
        Prompt = new PromptWithChoices("Message was not sent due to some attachments were not sent.", new[]
        {
            new Button(
                TryAgain,
                () => sendMessageWithAttachments.InvokeAndHandleRetryAsync(reply, alertPresenter, logger)),
            new Button(DiscardAttachments, () =>
            {
                // The failed attachments are removed first, so the resend carries only the
                // remaining ones.
                reply.Attachments.RemoveFailedAttachments();
                sendMessageWithAttachments.InvokeAndHandleRetryAsync(reply, alertPresenter, logger);
            }),
            new Button(Discard, () => reply.DiscardFailedAttachments())
        });
    }
    
    public PromptWithChoices Prompt { get; }

    public void Show() => Prompt.Show(alertPresenter);
}
