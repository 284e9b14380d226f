/*
 * Plain record of one comment attachment: CommentId links it to its comment, and the nullable
 * AttachmentId may stay unset while the URLs are filled.
 */
using System;

namespace Nornetix.Core.BusinessLogic.Comments
{
    public class CommentAttachment
    {
        public int CommentAttachmentId { get; set; }

        public int CommentId { get; set; }

        public DateTime CreatedOn { get; set; }

        public int AttachmentType { get; set; }

        public string AttachmentUrl { get; set; }

        public string ThumbnailUrl { get; set; }

        public int? AttachmentId { get; set; }
    }
}
