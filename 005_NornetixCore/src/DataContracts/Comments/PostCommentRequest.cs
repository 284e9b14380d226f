/*
 * Input for posting a comment: a target ContentLink, a ReplyTo id, text, an anonymity flag and
 * attachments, all settable and without defaults.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Comments;

// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Comments
{
    public class PostCommentRequest
    {
        public ContentLink Target { get; set; }

        public string ReplyTo { get; set; }

        public string Text { get; set; }

        public bool AsAnonymous { get; set; }

        public List<CommentAttachment> CommentAttachments { get; set; }
    }
}
