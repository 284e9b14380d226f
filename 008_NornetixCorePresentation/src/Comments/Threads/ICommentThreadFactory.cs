/*
 * Declares ways to create a CommentThread, either from a tenant and a target content link or from
 * an explicit source and destination, each tied to a CompositeDisposable scope. ThreadOptions
 * carries the read-only mode, a path, and callbacks that produce a subthread title and subtitle
 * for each comment item. One overload also accepts posting hooks.
 */
using System.Reactive.Disposables;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads
{
    /// <summary>
    /// Creates <see cref="CommentThread"/> for subscoriber and publisher calls
    /// </summary>
    public interface ICommentThreadFactory
    {
        public struct ThreadOptions
        {
            public bool Readonly { get; set; }
            public string[] Path { get; set; }

            public Func<CommentThread.CommentItem, string> SubthreadTitleFor { get; set; }

            public Func<CommentThread.CommentItem, string> SubthreadSubtitleFor { get; set; }
        }

        CommentThread CreateFor(Tenant tenant, ContentLink target, ThreadOptions options, CompositeDisposable scope);
        CommentThread CreateFor(Tenant tenant, ContentLink target, ThreadOptions options, ICommentPostingHooks hooks, CompositeDisposable scope);
        CommentThread CreateFor(ICommentThreadSource source, ICommentThreadDestination destination, ThreadOptions options, CompositeDisposable scope);
    }
}
