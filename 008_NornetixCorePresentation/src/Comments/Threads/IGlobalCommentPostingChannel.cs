/*
 * Channel where postings are registered per ContentLink target, then read back either for one
 * target or for all targets together.
 */
using System;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.DataContracts.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;

public interface IGlobalCommentPostingChannel
{
    void RegisterPostingFor(ContentLink target, CommentPosting posting);
    IObservable<CommentPosting> PostingsFor(ContentLink target);
    IObservable<CommentPosting> Postings();
}
