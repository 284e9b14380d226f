/*
 * Thread source made of a parent ContentLink and a URL string.
 */
using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;

public interface ICommentThreadSource
{
    ContentLink Parent { get; }
    string Url { get; }
}
