/*
 * Describes a comment-with-evidence activity tagged by its constructor, holding the target's
 * specialty link and title and the Comment itself.
 */
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class CommentWithEvidenceActivityItem : PoclActivityItem
    {
        public CommentWithEvidenceActivityItem() : base(CmePoclActivityEnum.CommentWithEvidence)
        {
        }

        public ObjectLink TargetSpecialty { get; set; }

        public string TargetTitle { get; set; }

        public Comment Comment { get; set; }
    }
}
