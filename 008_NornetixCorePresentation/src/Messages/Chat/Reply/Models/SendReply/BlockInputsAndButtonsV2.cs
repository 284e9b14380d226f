/*
 * Sets the same sending state as BlockInputsAndButtons, for a send button of type
 * ITextButtonViewModelV2, whose title and enabled flag are set through its Title and Enability
 * members. There is only the params constructor, so the caller chooses which fields to disable.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class BlockInputsAndButtonsV2 : IMethod
{
    private readonly ITextButtonViewModelV2 sendButton;
    private readonly AttachmentsEditorViewModel attachments;
    private readonly FieldViewModel[] fields;

    public BlockInputsAndButtonsV2(
        ITextButtonViewModelV2 sendButton, 
        AttachmentsEditorViewModel attachments,
        params FieldViewModel[] fields)
    {
        this.sendButton = sendButton;
        this.attachments = attachments;
        this.fields = fields;
    }
    
    public void Invoke()
    {
        sendButton.Title.Text = "SENDING...";
        sendButton.Enability.IsEnabled = false;

        foreach (var field in fields)
        {
            field.CurrentEnabled = false;
        }

        foreach (var button in attachments.Buttons)
        {
            button.IsEnabled.OnNext(false);
        }

        // Only items not yet Done move to InProgress; attachments finished in an earlier try are
        // left as they are.
        foreach (var uploadable in attachments.All.Where(x => x.State.GetOrDefault() != UploadingState.Done))
        {
            uploadable.State.OnNext(UploadingState.InProgress);
        }
    }
}
