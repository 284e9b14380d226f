/*
 * Creates a comment input form bound to a CompositeDisposable scope.
 */
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Comments.Threads;

public interface ICommentInputFormFactory
{
    CommentInputForm Create(CompositeDisposable scope);
}
