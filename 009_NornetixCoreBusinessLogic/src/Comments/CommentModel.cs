/*
 * Enumerates comment attachment kinds and comment states.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.BusinessLogic.Comments
{
    public enum CommentAttachmentType
    {
        NotSet = 0,
        Poll = 1,
        Image = 2,
        Video = 3
    }

    /// <summary>
    /// No explicit values: Posted is 0 and the default, and reordering the members renumbers them.
    /// </summary>
    public enum CommentState
    {
        Posted,
        Preview,
        Posting,
        Error
    }
}
