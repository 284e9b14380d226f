/*
 * A file attached to a question note, with storage paths, name, type id, visibility, date, content
 * bytes and URL.
 */
using System;

using Nornetix.Core.BusinessLogic.Note;

namespace Nornetix.Core.BusinessLogic.TestQuestionsNotes.Models
{
    public class QuestionNoteFile : INoteAttachment
    {
        /// <summary>
        /// NoteAttachmentId is set only here and has no setter, so it stays fixed for the object's
        /// life.
        /// </summary>
        public QuestionNoteFile(int noteAttachmentId)
        {
            NoteAttachmentId = noteAttachmentId;
        }

        public int TestQuestionNoteId { get; set; }
        public int UserId { get; set; }
        public int UploadFileTypeId { get; set; }
        public string BacketPath { get; set; }
        public string ImageThumbnailFileBacketPath { get; set; }
        public string Name { get; set; }
        public bool IsPublic { get; set; }
        public DateTime ActionDate { get; set; }
        public int NoteAttachmentId { get; }
        public string FileName { get; set; }
        public byte[] FileContent { get; set; }
        public string FileUrl { get; set; }
    }
}
