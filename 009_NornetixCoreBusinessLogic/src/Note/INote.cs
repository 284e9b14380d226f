/*
 * Describes a note whose attachment type is generic and constrained to INoteAttachment, so an
 * implementation can carry its own attachment class in NoteAttachments.
 */
namespace Nornetix.Core.BusinessLogic.Note
{
    public interface INote<TNoteAttachment> where TNoteAttachment : INoteAttachment
    {
        int NoteId { get; set; }

        int? Number { get; set; }

        string? Text { get; set; }

        DateTime ActionDate { get; set; }

        List<TNoteAttachment>? NoteAttachments { get; set; }

        int? MobileStartPosition { get; set; }

        int? MobileEndPosition { get; set; }

        int? ReinforceCounter { get; set; }

        bool? IsNote { get; set; }
    }
}
