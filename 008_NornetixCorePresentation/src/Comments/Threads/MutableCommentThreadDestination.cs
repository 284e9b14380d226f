/*
 * Destination whose Target must be set on creation and may change later.
 */
using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class MutableCommentThreadDestination : ICommentThreadDestination
{
    public required ContentLink Target { get; set; }
}
