/*
 * Describes one message as a record: the recipient and sender ids, subject, body, read flag,
 * creation time, the sender's name and picture fields, and lists of attachments, videos, articles,
 * polls and cases.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Videos;

namespace Nornetix.Core.Data.Messages
{
    public record Message
    {
        public int ToUserID { get; set; }
        public string FromUserID { get; set; }
        public string MessageSubject { get; set; }
        public string MessageBody { get; set; }
        public int? OriginalMessageId { get; set; }
        public int MessageId { get; set; }
        public bool? IsRead { get; set; }
        public DateTime? CreatedOn { get; set; }
        public string FromUserFirstname { get; set; }
        public short? FromUserPrivFirstname { get; set; }
        public string FromUserLastname { get; set; }
        public short? FromUserPrivLastname { get; set; }
        public string FromUserProfilePicture { get; set; }
        /// <summary>
        /// Because Message is a record, its generated equality compares these lists by reference,
        /// so two messages holding equal but separate lists are not equal.
        /// </summary>
        public List<CommentAttachment> Attachments { get; set; }
        public List<VideoBrief> Videos { get; set; }
        public List<ArticleListItem> Evidences { get; set; }
        public List<Poll> Polls { get; set; }
        public List<CaseBrief> Cases { get; set; }
    }
}
