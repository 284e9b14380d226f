/*
 * A file attached to an article note, carrying storage paths, the file name, optional raw content
 * and its URL. NoteAttachmentId is fixed at construction and has no setter. A non-empty FileUrl is
 * what ArticleNotesService treats as an already uploaded file when saving.
 */
using Nornetix.Core.BusinessLogic.Note;
using System;

namespace Nornetix.Core.BusinessLogic.ArticleNotes.Models
{
    public class ArticleNoteFile : INoteAttachment
    {
        public ArticleNoteFile(int noteAttachmentId)
        {
            NoteAttachmentId = noteAttachmentId;
        }

        public int PostNoteId { get; set; }
        public int UserId { get; set; }
        public int UploadFileTypeId { get; set; }
        public string BacketPath { get; set; }
        public string Name { get; set; }
        public bool IsPublic { get; set; }
        public DateTime ActionDate { get; set; }
        public int NoteAttachmentId { get; }
        public string FileName { get; set; }
        public byte[] FileContent { get; set; }
        public string FileUrl { get; set; }
        public string ImageThumbnailFileBacketPath { get; set; }
    }
}
