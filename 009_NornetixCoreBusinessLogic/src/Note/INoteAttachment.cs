/*
 * Describes one note attachment: its id is read-only, while the names, URL, raw bytes, storage
 * paths, upload type and date can all be set.
 */
namespace Nornetix.Core.BusinessLogic.Note
{
    public interface INoteAttachment
    {
        int NoteAttachmentId { get; }

        string? FileUrl { get; set; }

        string? Name { get; set; }

        string? FileName { get; set; }

        byte[]? FileContent { get; set; }

        string? BacketPath { get; set; }

        string? ImageThumbnailFileBacketPath { get; set; }

        int UploadFileTypeId { get; set; }

        DateTime ActionDate { get; set; }
    }
}
