/*
 * Builds a NewMessage from the message editor's current recipient, subject, body and attachments.
 */
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class NewMessageFromMessageEditor : IScalar<NewMessage>
{
    private readonly MessageEditorViewModel viewModel;

    public NewMessageFromMessageEditor(MessageEditorViewModel viewModel)
    {
        this.viewModel = viewModel;
    }
    
    /// <summary>
    /// A new object is built on each read; the recipient Id string is parsed to an int, and
    /// AttachmentsExpected copies the attachments editor's Any value.
    /// </summary>
    public NewMessage Value
        => new NewMessage()
        {
            ToUserID = int.Parse(viewModel.Recipient.CurrentValue.Id),
            Subject = viewModel.Subject.CurrentValue,
            Body = viewModel.Body.CurrentValue,
            AttachmentsExpected = viewModel.Attachments.Any.Value,
        };
}
