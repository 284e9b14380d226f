/*
 * Describes one file attached to a question note. It is linked by TestQuestionNoteId and records
 * the owner user id, an upload file type id, the BacketPath and ImageThumbnailFileBacketPath
 * strings, a name, visibility and an action date.
 */
using System;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.QBank
{
    public class QuestionNoteFileContract
    {
        public int TestQuestionNoteFileId { get; set; }

        public int TestQuestionNoteId { get; set; }

        public int UserId { get; set; }

        public int UploadFileTypeId { get; set; }

        public string BacketPath { get; set; }

        public string ImageThumbnailFileBacketPath { get; set; }

        public string Name { get; set; }

        public bool IsPublic { get; set; }

        public DateTime ActionDate { get; set; }
    }
}
