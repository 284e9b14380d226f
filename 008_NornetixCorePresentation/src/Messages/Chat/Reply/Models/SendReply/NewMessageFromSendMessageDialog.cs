/*
 * Supplies a NewMessage built from the send-message dialog's current subject and body, addressed
 * to the user id given at construction.
 */
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class NewMessageFromSendMessageDialog : IScalar<NewMessage>
{
    private readonly Groups.AnalyticsSection.SendMessageDialogViewModel viewModel;
    private readonly int toUserId;
    
    public NewMessageFromSendMessageDialog(
        Groups.AnalyticsSection.SendMessageDialogViewModel viewModel,
        int toUserId)
    {
        this.viewModel = viewModel;
        this.toUserId = toUserId;
    }
    
    /// <summary>
    /// Each read builds a new object from the dialog's values at that moment, and it always sets
    /// AttachmentsExpected to false.
    /// </summary>
    public NewMessage Value => new NewMessage
    {
        ToUserID = toUserId,
        Subject = viewModel.Subject.CurrentValue,
        Body = viewModel.Body.CurrentValue,
        AttachmentsExpected = false
    };
}
