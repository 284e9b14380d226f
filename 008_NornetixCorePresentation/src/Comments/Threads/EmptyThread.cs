/*
 * Creates a comment thread with nothing to show and no way to post. It uses a stub engine and
 * services resolved from the global object factory.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Content;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Comments.Threads;

public static class EmptyThread
{
    public static CommentThread Create()
    {
        return new CommentThread(
            new EmptyThreadEngine(),
            App.Schedulers,
            ObjectFactory.Instance.Get<IMessageItemFactory>(),
            ObjectFactory.Instance.Get<INavigationService>(),
            ObjectFactory.Instance.Get<IContentRates>(),
            ObjectFactory.Instance.Get<IToasts>(),
            ObjectFactory.Instance.Get<ILoggedInUser>(),
            new CompositeDisposable());
    }

    private class EmptyThreadEngine : ICommentThreadEngine
    {
        public IObservable<CommentRange> GetRange(
            string root,
            string below,
            bool collapse,
            int take,
            int depth = -1,
            SortMode sort = SortMode.Recent)
        {
            // Completes with no value, so a load ends without any range rather than with an empty
            // one.
            return Observable.Empty<CommentRange>();
        }

        public IObservable<CommentPosting> Postings { get; } = Observable.Empty<CommentPosting>();

        /// <summary>
        /// Sends are dropped and Postings never emits, so nothing posted appears in the thread.
        /// </summary>
        public void Send(Guid sender, PostingData p)
        {
        }
    }
}
