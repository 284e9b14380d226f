/*
 * Message input that combines an attachments editor, a string message field and a send button view
 * model. It shares the Attachments member with IAttachmentsInputViewModel but does not inherit
 * from it.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply
{
    public interface IInputWithAttachmentsViewModel
    {
        AttachmentsEditorViewModel Attachments { get; }
        FieldViewModel<string> Message { get; }
        TextButtonViewModel Send { get; }
    }
}
