using System;

namespace Nornetix.Core.Data.Topics
{
    /// <summary>
    /// A file attached to a topic note; BacketPath is where the file is stored.
    /// </summary>
    public class TopicNoteFileContract
    {
        public int TopicNoteFileId { get; set; }

        public int TopicNoteId { get; set; }

        public int UserId { get; set; }

        public int UploadFileTypeId { get; set; }

        public string BacketPath { get; set; }

        public string ImageThumbnailFileBacketPath { get; set; }

        public string Name { get; set; }

        public bool IsPublic { get; set; }

        public DateTime ActionDate { get; set; }
    }
}
