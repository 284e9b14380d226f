/*
 * Input that exposes an attachments editor and a call to discard failed attachments.
 */
namespace Nornetix.Core.Presentation.Messages.Chat.Reply
{
    public interface IAttachmentsInputViewModel
    {
        AttachmentsEditorViewModel Attachments { get; }
        void DiscardFailedAttachments();
    }
}
