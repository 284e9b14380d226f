/*
 * Relays comment postings through one static subject, so every instance of the channel publishes
 * to and reads from the same stream.
 */
using System;
using System.Reactive.Linq;
using Nornetix.Core.Data.Comments;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Comments.Threads
{
    public class CommentPostingChannel : IGlobalCommentPostingChannel
    {
        /// <summary>
        /// Has no replay, so a subscriber gets only the postings registered after it subscribes.
        /// </summary>
        private static readonly Subject<GenericCommentPosting> All = new Subject<GenericCommentPosting>();

        public void RegisterPostingFor(ContentLink target, CommentPosting posting)
        {
            All.OnNext(new GenericCommentPosting()
            {
                Target = target,
                Posting = posting
            });
        }

        public IObservable<CommentPosting> PostingsFor(ContentLink target)
        {
            return All.Where(e => AreEqual(e.Target, target)).Select(e => e.Posting);
        }

        public IObservable<CommentPosting> Postings()
        {
            return All.Select(x => x.Posting);
        }

        /// <summary>
        /// Links match when both are null or equal by ==, or when their Id and Type are both equal;
        /// a null link never matches a non-null one.
        /// </summary>
        private static bool AreEqual(ContentLink x, ContentLink y)
        {
            if (x == y)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.Id == y.Id && x.Type == y.Type;
        }

        private class GenericCommentPosting
        {
            public ContentLink Target { get; init; }

            public CommentPosting Posting { get; init; }
        }
    }
}
