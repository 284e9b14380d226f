using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;

/// <summary>
/// Ignores url and target and always returns a new SampleThreadEngine.
/// </summary>
public class SampleCommentThreadEngineFactory : ICommentThreadEngineFactory
{
    public ICommentThreadEngine CreateEngine(string url, ContentLink target)
    {
        return new SampleThreadEngine();
    }
}
