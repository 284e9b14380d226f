/*
 * Describes one comment: its ids, author, date, target content, text and visibility, the items
 * attached to it by kind, a rating, a descendant count and a UserCommentInfo. Every property is a
 * plain read and write of its backing field. The record's value equality covers all seventeen
 * fields. List fields compare by reference, so two comments whose lists hold equal items but are
 * separate lists are not equal.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.DataContracts.Common;
// ReSharper disable CheckNamespace

namespace Nornetix.Core.DataContracts.Comments
{
    public record CommentContract
    {
        private string _id;
        private ItemType _type;
        private string _parentId;
        private UserBrief _author;
        private DateTime _date;
        private ContentLink _target;
        private string _text;
        private bool _public;
        private List<CommentAttachment> _commentAttachments;
        private List<VideoBrief> _commentVideos;
        private List<ArticleListItem> _commentEvidences;
        private List<SocialMediaLink> _socialMediaLinks;
        private List<Poll> _commentPolls;
        private List<CaseBrief> _commentCases;
        private Data.Content.ContentRating _rating;
        private int _descendantCount;
        private UserCommentInfo _info;

        /// <summary>
        /// Only Info gets a default, so a new comment has a fresh UserCommentInfo. Every list
        /// property stays null until it is assigned, so readers must check the lists for null.
        /// </summary>
        public CommentContract()
        {
            _info = new UserCommentInfo();
        }

        public string Id
        {
            get => _id;
            set => _id = value;
        }

        public ItemType Type
        {
            get => _type;
            set => _type = value;
        }

        public string ParentId
        {
            get => _parentId;
            set => _parentId = value;
        }

        public UserBrief Author
        {
            get => _author;
            set => _author = value;
        }

        public DateTime Date
        {
            get => _date;
            set => _date = value;
        }

        public ContentLink Target
        {
            get => _target;
            set => _target = value;
        }

        public string Text
        {
            get => _text;
            set => _text = value;
        }

        public bool Public
        {
            get => _public;
            set => _public = value;
        }

        /// <summary>
        /// The six list properties store the list they are given without copying it, so later
        /// changes to the caller's list show through this comment.
        /// </summary>
        public List<CommentAttachment> CommentAttachments
        {
            get => _commentAttachments;
            set => _commentAttachments = value;
        }

        public List<VideoBrief> CommentVideos
        {
            get => _commentVideos;
            set => _commentVideos = value;
        }

        public List<ArticleListItem> CommentEvidences
        {
            get => _commentEvidences;
            set => _commentEvidences = value;
        }

        public List<SocialMediaLink> SocialMediaLinks
        {
            get => _socialMediaLinks;
            set => _socialMediaLinks = value;
        }

        public List<Poll> CommentPolls
        {
            get => _commentPolls;
            set => _commentPolls = value;
        }

        public List<CaseBrief> CommentCases
        {
            get => _commentCases;
            set => _commentCases = value;
        }

        public Data.Content.ContentRating Rating
        {
            get => _rating;
            set => _rating = value;
        }

        /// <summary>
        /// This is a plain int with no check, and nothing here keeps it in step with any list of
        /// comments.
        /// </summary>
        public int DescendantCount
        {
            get => _descendantCount;
            set => _descendantCount = value;
        }

        /// <summary>
        /// Info can be set back to null after construction, so the constructor's default does not
        /// hold forever.
        /// </summary>
        public UserCommentInfo Info
        {
            get => _info;
            set => _info = value;
        }
    }
}
