/*
 * Declares comment operations: listing by url with paging and sorting, reading a range by url,
 * posting, voting in a comment's poll, and attaching polls, cases, evidence and videos to a
 * comment, plus promotion and publishing.
 */
namespace Nornetix.Core.Http.Resources;

using Data.Cases.PostNewCase;
using Data.Common;
using Data.Messages;
using DataContracts.Comments;

public interface ICommentsResource
{
    Task<TakeResult<CommentContract>> List(string url, TakeOptions options, SortOptions sort, CancellationToken ct);

    /// <summary>
    /// One Post overload takes the ContentLink target, the text and the anonymity flag separately;
    /// the other takes a PostCommentRequest.
    /// </summary>
    Task<CommentContract> Post(string tenant, Data.Comments.ContentLink target, string text, bool asAnonymous, CancellationToken ct);

    Task<CommentContract> Post(string tenant, PostCommentRequest postRequest, CancellationToken ct);

    Task<CommentRange> GetRange(string url, CommentRangeRequest rangeRequest, CancellationToken ct);

    /// <summary>
    /// VoteAsync identifies the comment by a string id, while the attach, promote and publish calls
    /// take an int commentId.
    /// </summary>
    Task<Poll> VoteAsync(string tenant, string commentId, int pollId, int optionId, CancellationToken ct);

    /// <summary>
    /// Prepare takes the same PostCommentRequest as Post but returns a CommentReference instead of
    /// a CommentContract.
    /// </summary>
    Task<CommentReference> Prepare(string tenant, PostCommentRequest postRequest, CancellationToken ct);

    Task AttachPolls(string tenant, int commentId, Poll[] polls, CancellationToken ct);

    Task AttachCases(string tenant, int commentId, int[] cases, CancellationToken ct);

    Task AttachEvidences(string tenant, int commentId, string[] evidenceIds, CancellationToken ct);

    Task AttachVideoReferences(string tenant, int commentId, AttachedVideoReferences videoReferences, CancellationToken ct);

    Task<CustomVideoReference> AttachCustomVideo(string tenant, int commentId, UploadableVideo videoMetadata, CancellationToken ct);

    /// <summary>
    /// Promotion also takes an eventId alongside the commentId.
    /// </summary>
    Task PromoteToAnnouncement(string tenant, int eventId, int commentId, CancellationToken ct);
    
    Task<CommentContract> Publish(string tenant, int commentId, CancellationToken ct);
}
