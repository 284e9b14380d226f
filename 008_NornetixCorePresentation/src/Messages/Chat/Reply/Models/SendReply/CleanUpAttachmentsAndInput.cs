/*
 * Returns a send form to its empty state after a send. Every given field goes back to its default
 * value with validation cleared, the attachments are removed, and the send button is disabled. The
 * fields' enabled flags and the button title are not changed here.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class CleanUpAttachmentsAndInput : IMethod
{
    private readonly TextButtonViewModel sendButton;
    private readonly AttachmentsEditorViewModel attachments;
    private readonly FieldViewModel[] fields;

    public CleanUpAttachmentsAndInput(MessageReplyViewModel viewModel)
        : this(viewModel.Send, viewModel.Attachments, viewModel.Message)
    {}
    
    public CleanUpAttachmentsAndInput(
        TextButtonViewModel sendButton, 
        AttachmentsEditorViewModel attachments,
        params FieldViewModel[] fields)
    {
        this.sendButton = sendButton;
        this.attachments = attachments;
        this.fields = fields;
    }
    
    public CleanUpAttachmentsAndInput(MessageEditorViewModel viewModel)
        : this(viewModel.SendButton, viewModel.Attachments, viewModel.Recipient, viewModel.Subject, viewModel.Body)
    {}
    
    public void Invoke()
    {
        foreach (var field in fields)
        {
            field.ResetToDefault();
        }

        // Validation is reset in a second pass, after all fields hold their defaults.
        foreach (var field in fields)
        {
            field.ResetValidation();
        }

        attachments.ClearAttachments();

        sendButton.SetEnabled(false);
    }
}
