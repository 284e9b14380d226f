/*
 * Fixed comment destination whose Target is the content link given when it is constructed.
 */
using Nornetix.Core.Data.Comments;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class CommentThreadDestination(ContentLink target) : ICommentThreadDestination
{
    public ContentLink Target { get; } = target;
}
