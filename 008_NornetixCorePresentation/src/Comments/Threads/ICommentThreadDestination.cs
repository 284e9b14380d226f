/*
 * Names the ContentLink that a comment thread targets.
 */
using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;

public interface ICommentThreadDestination
{
    ContentLink Target { get; }
}
