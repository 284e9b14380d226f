/*
 * Data contract for one comment attachment, with its ids, creation time, integer type code and two
 * URLs.
 */
using System;

namespace Nornetix.Core.Data.Comments
{
    public class CommentAttachmentContract
    {
        public int CommentAttachmentId { get; set; }
        public int CommentId { get; set; }
        public DateTime CreatedOn { get; set; }
        public int AttachmentType { get; set; }
        public string AttachmentUrl { get; set; } = default!;
        public string ThumbnailUrl { get; set; }  = default!;
        /// <summary>
        /// Nullable, unlike the other ids.
        /// </summary>
        public int? AttachmentId { get; set; }
    }
}
