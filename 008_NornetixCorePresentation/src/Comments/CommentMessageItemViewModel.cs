/*
 * Data holder for one comment in a list: author, date, text, attachment lists, and the
 * CommentActions instance that handles clicks on them. Only Info is required at construction;
 * every other property is init-only and may be left null.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.DataContracts;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Presentation.Messages.Chat;

namespace Nornetix.Core.Presentation.Comments
{
    public class CommentMessageItemViewModel
    {
        public required UserCommentInfo Info { get; init; }

        public UserBrief Author { get; init; }

        public DateTime? Date { get; init; }

        public string Text { get; init; }

        public List<CommentAttachment> Attachments { get; init; }

        public List<VideoBrief> Videos { get; init; }

        public List<ArticleListItem> Articles { get; init; }

        public List<SocialMediaLink> SocialMediaLinks { get; init; }

        public CommentActions Actions { get; init; }

        public AttachmentsSet AllAttachments { get; init; }
    }
}
