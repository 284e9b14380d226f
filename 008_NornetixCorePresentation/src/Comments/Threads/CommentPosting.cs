/*
 * Models one comment submission and its progress. PostingData carries the text, reply path and
 * attachments. ReplyRequest turns a typed reply into PostingData for a stored callback.
 * CommentPosting calls its send function on each Send and reports progress through three subjects.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Comments.Threads.StateModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Comments.Threads;

public class PostingData
{
    public Guid TransactionId { get; } = Guid.NewGuid();

    /// <summary>
    /// Assigned by the engine once Prepare succeeds, so resending the same PostingData skips
    /// preparation.
    /// </summary>
    public int? PreparedCommentId { get; set; }

    public string[] Path { get; set; }

    /// <summary>
    /// Null when Path is null or empty, otherwise the last element; for example, ["a", "b"] gives
    /// "b".
    /// </summary>
    public string ReplyTo => Path?.LastOrDefault();

    public string Text { get; set; }

    public AttachmentsEditorViewModel Attachments { get; set; }
}

public struct Reply
{
    public string Text { get; set; }
}

public class ReplyRequest
{
    private readonly Action<PostingData> action;

    public ReplyRequest(Action<PostingData> action)
    {
        this.action = action;
    }

    public string[] Path { get; init; }

    public void Fulfill(Reply data)
    {
        // Only Path and Text are filled, so the engine prepares a new comment and skips attachment
        // handling.
        action?.Invoke(new PostingData
        {
            Path = Path,
            Text = data.Text,
        });
    }
}

public class CommentPosting
{
    private readonly Func<PostingData, IObservable<CommentContract>> send;

    private readonly BehaviorSubject<AsyncOperationState> state = new(AsyncOperationState.Waiting);

    private readonly BehaviorSubject<ExecutionState> executionState = new(new NotStarted());

    private readonly ReplaySubject<Attempt> attemps = new ReplaySubject<Attempt>();

    public CommentPosting(Func<PostingData, IObservable<CommentContract>> send)
    {
        this.send = send;
    }

    public PostingData Data { get; init; }

    public IObservable<Attempt> Attemps => attemps;

    public IObservable<AsyncOperationState> State => state;

    public IObservable<ExecutionState> PostingState => executionState;

    /// <summary>
    /// Each call starts a new attempt and announces it on Attemps, which replays earlier attempts
    /// to late subscribers.
    /// </summary>
    public void Send(Guid sender)
    {
        state.OnNext(AsyncOperationState.Running);
        executionState.OnNext(new Running());

        var data = new Attempt(sender, send(Data));
        attemps.OnNext(data);

        // The first value completes State and Attemps and reports Succeeded. An error reports
        // Failed but completes nothing, so Send can be called again to retry.
        data.Operation.Subscribe(
            _ =>
            {
                state.OnNext(AsyncOperationState.Waiting);
                state.OnCompleted();
                attemps.OnCompleted();
                executionState.OnNext(new Succeeded());
            },
            e =>
            {
                state.OnNext(AsyncOperationState.Failed);
                executionState.OnNext(new FailedWithException(e));
            });
    }

    public record Attempt(Guid Trigger, IObservable<CommentContract> Operation);
}
