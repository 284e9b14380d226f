/*
 * Extends PostItem with the full body, author, creation time, category and allowed view types. It
 * also adds PostAs and CommentsCount, which default to null.
 */
using Nornetix.Core.Data;
using System;

namespace Nornetix.Core.BusinessLogic.Evidence
{
    public class PostDetails : PostItem
    {
        public string Body { get; set; }
        public User CreatedBy { get; set; }
        public DateTime? CreatedOn { get; set; }
        public int? PostAs { get; set; } = null;
        public string Category { get; set; }
        public PostViewType AllowedViewTypes { get; set; }
        public int? CommentsCount { get; set; } = null;
    }
}
