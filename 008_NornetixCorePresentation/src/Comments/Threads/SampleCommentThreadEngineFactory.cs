/*
 * Supplies comment thread engines for every overload, whether keyed by URL and target, by URL,
 * target and posting hooks, or by source and destination; each call returns a separate instance
 * that receives none of the inputs.
 */
using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;

/// <summary>
/// Ignores its arguments and always returns a new SampleThreadEngine.
/// </summary>
public class SampleCommentThreadEngineFactory : ICommentThreadEngineFactory
{
    public ICommentThreadEngine CreateEngine(string url, ContentLink target)
    {
        return new SampleThreadEngine();
    }

    public ICommentThreadEngine CreateEngine(string url, ContentLink target, ICommentPostingHooks hooks)
    {
        return new SampleThreadEngine();
    }

    public ICommentThreadEngine CreateEngine(ICommentThreadSource source, ICommentThreadDestination destination)
    {
        return new SampleThreadEngine();
    }
}
