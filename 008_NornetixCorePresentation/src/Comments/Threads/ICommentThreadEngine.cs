/*
 * Comment thread engine that streams postings and sends posting data for a sender Guid. It fetches
 * comment ranges by root and below ids, with collapse and take options, depth defaulting to -1 and
 * sort defaulting to Recent.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.DataContracts.Comments;

namespace Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Data.Comments;

public interface ICommentThreadEngine
{
     IObservable<CommentPosting> Postings { get;  }
    void Send(Guid sender, PostingData p);
    IObservable<CommentRange> GetRange(
        string root,
        string below,
        bool collapse,
        int take,
        int depth = -1,
        SortMode sort = SortMode.Recent); 
}
