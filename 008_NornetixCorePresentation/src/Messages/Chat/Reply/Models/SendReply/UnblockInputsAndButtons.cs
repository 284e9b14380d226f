/*
 * Takes a send form out of its sending state. The send button is enabled with its title set back
 * to "SEND", and the given fields and every attachment button are enabled again. Attachment State
 * values are not touched, so any Done or Error set during the send remains.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class UnblockInputsAndButtons : IMethod
{
    private readonly TextButtonViewModel sendButton;
    private readonly AttachmentsEditorViewModel attachments;
    private readonly FieldViewModel[] fields;

    /// <summary>
    /// A reply form re-enables only Message, while the editor constructor re-enables Recipient,
    /// Subject and Body.
    /// </summary>
    public UnblockInputsAndButtons(MessageReplyViewModel viewModel)
        : this(viewModel.Send, viewModel.Attachments, viewModel.Message)
    {}
    
    public UnblockInputsAndButtons(
        TextButtonViewModel sendButton, 
        AttachmentsEditorViewModel attachments,
        params FieldViewModel[] fields)
    {
        this.sendButton = sendButton;
        this.attachments = attachments;
        this.fields = fields;
    }
    
    public UnblockInputsAndButtons(MessageEditorViewModel viewModel)
        : this(viewModel.SendButton, viewModel.Attachments, viewModel.Recipient, viewModel.Subject, viewModel.Body)
    {}

    public void Invoke()
    {
        sendButton.SetEnabled(true);

        foreach (var field in fields)
        {
            field.CurrentEnabled = true;
        }
        
        sendButton.Title = "SEND";
        
        foreach (var button in attachments.Buttons)
        {
            button.IsEnabled.OnNext(true);
        }
    }
}
