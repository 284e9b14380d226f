/*
 * Wraps a tenant-scoped comment API behind the injected client. Each method builds one
 * RestRequest, sends it through ExecuteRequestToProtectedUrl and returns the deserialized Data;
 * the attachment and promote calls return no data. Prepare returns a reference, while the Attach
 * methods and Publish take a numeric comment id, and nothing here links the two. List and GetRange
 * take an already built URL, whereas posting, voting and drafting compose their paths from the
 * tenant.
 */
using System;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources {
  public class CommentsResource : ICommentsResource {
    private readonly IClient client;

    public CommentsResource(IClient client) {
      this.client = client;
    }

    /// <summary>
    /// The URL is used as given, so the caller decides its tenant and target; this method only adds
    /// paging and sorting.
    /// </summary>
    public async Task<TakeResult<CommentContract>> List(string url, TakeOptions options, SortOptions sort, CancellationToken ct) {
      var request = new RestRequest(url)
        .AddTakeOptions(options)
        .AddSortOptions(sort);

      var result = await client.ExecuteRequestToProtectedUrl<TakeResult<CommentContract>>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    /// <summary>
    /// Packs the three values into a PostCommentRequest and posts it the same way as the overload
    /// below.
    /// </summary>
    public async Task<CommentContract> Post(string tenant, ContentLink target, string text, bool asAnonymous, CancellationToken ct) {
      var contract = new PostCommentRequest { Target = target, Text = text, AsAnonymous = asAnonymous };
      // The tenant fills the {tenant} placeholder through AddUrlSegment, so RestSharp substitutes
      // it into the path template instead of the path being concatenated here.
      var request = new RestRequest("{tenant}/api/comments/", HttpMethod.Post).AddUrlSegment("tenant", tenant).AddBody(contract);
      var result = await client.ExecuteRequestToProtectedUrl<CommentContract>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    public async Task<CommentContract> Post(string tenant, PostCommentRequest postRequest, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/comments/", HttpMethod.Post).AddUrlSegment("tenant", tenant).AddBody(postRequest);
      var result = await client.ExecuteRequestToProtectedUrl<CommentContract>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    /// <summary>
    /// Every field of rangeRequest becomes a query parameter under the name shown, so rangeRequest
    /// must not be null; reading Root from a null reference throws before any request is sent.
    /// </summary>
    public async Task<CommentRange> GetRange(string url, CommentRangeRequest rangeRequest, CancellationToken ct) {
      var request = new RestRequest(url, HttpMethod.Get)
        .AddQueryParameter("root", rangeRequest.Root)
        .AddQueryParameter("below", rangeRequest.Below)
        .AddQueryParameter("collapse", rangeRequest.Collapse)
        .AddQueryParameter("take", rangeRequest.Take)
        .AddQueryParameter("depth", rangeRequest.Depth)
        .AddQueryParameter("sort", rangeRequest.Sort);

      var result = await client.ExecuteRequestToProtectedUrl<CommentRange>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    public async Task<Poll> VoteAsync(string tenant, string commentId, int pollId, int optionId, CancellationToken ct) {
      // The path is built by C# interpolation, so the values go into it exactly as given: tenant
      // "t1", commentId "c9", pollId 2 and optionId 5 give "t1/api/comments/c9/polls/2/5".
      var request = new RestRequest($"{tenant}/api/comments/{commentId}/polls/{pollId}/{optionId}", HttpMethod.Post);
      // This await has no ConfigureAwait(false), so its continuation resumes on the caller's
      // captured context when one exists.
      var result = await client.ExecuteRequestToProtectedUrl<Poll>(request, ct);
      return result.Data;
    }

    /// <summary>
    /// Posts the same request shape as Post, but to the draft endpoint, and gets back a reference
    /// instead of a full comment.
    /// </summary>
    public async Task<CommentReference> Prepare(string tenant, PostCommentRequest postRequest, CancellationToken ct) {
      var url = $"{tenant}/api/comments/draft";
      var request = new RestRequest(url, HttpMethod.Post).AddBody(postRequest);
      var result = await client.ExecuteRequestToProtectedUrl<CommentReference>(request, ct);
      return result.Data;
    }

    /// <summary>
    /// Sends the whole poll array as the request body and reads no response body; the cases,
    /// evidences and video calls below follow the same pattern.
    /// </summary>
    public async Task AttachPolls(string tenant, int commentId, Poll[] polls, CancellationToken ct) {
      var url = $"{tenant}/api/comments/{commentId}/attachments/polls";
      var request = new RestRequest(url, HttpMethod.Post).AddBody(polls);
      await client.ExecuteRequestToProtectedUrl(request, ct);
    }

    public async Task AttachCases(string tenant, int commentId, int[] cases, CancellationToken ct) {
      var url = $"{tenant}/api/comments/{commentId}/attachments/cases";
      var request = new RestRequest(url, HttpMethod.Post).AddBody(cases);
      await client.ExecuteRequestToProtectedUrl(request, ct);
    }

    public async Task AttachEvidences(string tenant, int commentId, string[] evidenceIds, CancellationToken ct) {
      var url = $"{tenant}/api/comments/{commentId}/attachments/evidences";
      var request = new RestRequest(url, HttpMethod.Post).AddBody(evidenceIds);
      await client.ExecuteRequestToProtectedUrl(request, ct);
    }

    public async Task AttachVideoReferences(string tenant, int commentId, AttachedVideoReferences videoReferences, CancellationToken ct) {
      var url = $"{tenant}/api/comments/{commentId}/attachments/video_references";
      var request = new RestRequest(url, HttpMethod.Post).AddBody(videoReferences);
      await client.ExecuteRequestToProtectedUrl(request, ct);
    }

    public async Task<CustomVideoReference> AttachCustomVideo(string tenant, int commentId, UploadableVideo videoMetadata, CancellationToken ct) {
      var url = $"{tenant}/api/comments/{commentId}/attachments/videos";
      var request = new RestRequest(url, HttpMethod.Post).AddBody(videoMetadata);
      var result = await client.ExecuteRequestToProtectedUrl<CustomVideoReference>(request, ct);
      return result.Data;
    }

    /// <summary>
    /// Uses PUT on an event-scoped path, so both the event id and the comment id must be supplied.
    /// </summary>
    public async Task PromoteToAnnouncement(string tenant, int eventId, int commentId, CancellationToken ct) {
      var url = $"{tenant}/api/events/{eventId}/comments/{commentId}/promote";
      var request = new RestRequest(url, HttpMethod.Put);
      await client.ExecuteRequestToProtectedUrl(request, ct);
    }

    /// <summary>
    /// Posts with no body and returns the comment read from the response.
    /// </summary>
    public async Task<CommentContract> Publish(string tenant, int commentId, CancellationToken ct) {
      var url = $"{tenant}/api/comments/{commentId}/publish";
      var request = new RestRequest(url, HttpMethod.Post);
      var result = await client.ExecuteRequestToProtectedUrl<CommentContract>(request, ct);
      return result.Data;
    }
  }
}
