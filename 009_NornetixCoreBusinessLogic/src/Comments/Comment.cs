/*
 * A comment on a content item as the app holds it, with author, target, text, visibility,
 * attachments and linked videos, evidences, polls and cases. State tracks its progress through
 * preview and posting, and only a posted comment shows a date. FillFrom copies the core fields
 * from a server contract and leaves type, state, attachments and linked items untouched.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.DataContracts.Common;

namespace Nornetix.Core.BusinessLogic.Comments
{
    public class Comment
    {
        public string Id { get; set; }
        public ItemType Type { get; set; }
        public UserBrief Author { get; set; }
        public DateTime Date { get; set; }
        public ContentLink Target { get; set; }
        public string Text { get; set; }
        public bool Public { get; set; }
        public CommentState State { get; set; }

        public List<Data.Comments.CommentAttachment> CommentAttachments { get; set; }
        public List<VideoBrief> CommentVideos { get; set; }
        public List<ArticleListItem> CommentEvidences { get; set; }
        public List<Data.Cases.PostNewCase.Poll> CommentPolls { get; set; }
        public List<CaseBrief> CommentCases { get; set; }

        public List<SocialMediaLink> SocialMediaLinks { get; set; }

        public UserCommentInfo Info { get; set; }

        /// <summary>
        /// Date is converted with ToLocalTime, which treats an unspecified kind as UTC. It is then
        /// formatted as the hour without padding, minutes and AM/PM, followed by month, day and a
        /// two-digit year.
        /// </summary>
        public string GetDateString()
        {
            // Comments not yet posted show no timestamp, so pending or failed ones render an empty
            // date.
            if (State != CommentState.Posted)
                return string.Empty;
            else
                return Date.ToLocalTime().ToString("h:mmtt MM/dd/yy"); 
        }

        public Action Resend { get; set; }

        /// <summary>
        /// Marks the comment as sent and awaiting the server's copy.
        /// </summary>
        public void Posting()
        {
            State = CommentState.Posting;
        }

        /// <summary>
        /// State is not changed here, so a comment marked Posting stays that way until the caller
        /// sets a new state.
        /// </summary>
        public void FillFrom(CommentContract source)
        {
            Id = source.Id;
            Author = source.Author;
            Date = source.Date;
            Target = source.Target;
            Public = source.Public;
            Text = source.Text;
            Info = source.Info;
        }
    }
}
