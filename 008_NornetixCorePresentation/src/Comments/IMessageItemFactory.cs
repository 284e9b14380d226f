/*
 * Creates comment message view models either from a CommentContract with a subscription scope or
 * from an author and plain text.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Data;
using Nornetix.Core.DataContracts.Comments;

namespace Nornetix.Core.Presentation.Comments;

public interface IMessageItemFactory
{
    CommentMessageItemViewModel CreateFrom(CommentContract contract, CompositeDisposable subscription);
    CommentMessageItemViewModel CreateFromText(UserBrief author, string text);
}
