/*
 * Puts a send form into its sending state. The send button shows "SENDING..." and is disabled, the
 * given fields and every attachment button are disabled, and attachments not yet Done are marked
 * InProgress. The two view-model constructors pick the fields: a reply disables only Message, and
 * an editor disables Recipient, Subject and Body.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class BlockInputsAndButtons : IMethod
{
    private readonly TextButtonViewModel sendButton;
    private readonly AttachmentsEditorViewModel attachments;
    private readonly FieldViewModel[] fields;

    public BlockInputsAndButtons(
        TextButtonViewModel sendButton, 
        AttachmentsEditorViewModel attachments,
        params FieldViewModel[] fields)
    {
        this.sendButton = sendButton;
        this.attachments = attachments;
        this.fields = fields;
    }
    
    public BlockInputsAndButtons(MessageReplyViewModel viewModel) 
        : this(viewModel.Send, viewModel.Attachments, viewModel.Message)
    {}
    
    public BlockInputsAndButtons(MessageEditorViewModel viewModel) 
        : this(viewModel.SendButton, viewModel.Attachments, viewModel.Recipient, viewModel.Subject, viewModel.Body)
    {}
    
    public void Invoke()
    {
        sendButton.Title = "SENDING...";
        sendButton.SetEnabled(false);

        foreach (var field in fields)
        {
            field.CurrentEnabled = false;
        }

        foreach (var button in attachments.Buttons)
        {
            button.IsEnabled.OnNext(false);
        }

        // Attachments already Done keep that state, so items attached in an earlier try do not
        // show progress again.
        foreach (var uploadable in attachments.All.Where(x => x.State.GetOrDefault() != UploadingState.Done))
        {
            uploadable.State.OnNext(UploadingState.InProgress);
        }
    }
}
