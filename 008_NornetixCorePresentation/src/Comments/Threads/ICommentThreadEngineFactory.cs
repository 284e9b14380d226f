/*
 * Creates comment thread engines from a URL and a target link, optionally with posting hooks, or
 * from a thread source and destination pair.
 */
using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;

public interface ICommentThreadEngineFactory
{
    ICommentThreadEngine CreateEngine(string url, ContentLink target);
    ICommentThreadEngine CreateEngine(string url, ContentLink target, ICommentPostingHooks hooks);
    ICommentThreadEngine CreateEngine(ICommentThreadSource source, ICommentThreadDestination destination);
}
