/*
 * Wraps the tenant's messaging endpoints over one IClient: reading a thread, voting in a poll,
 * creating a draft message or reply, attaching polls, cases, evidence and videos to a draft,
 * publishing it and fetching a single message. Every method builds a RestRequest whose path starts
 * with the tenant and sends it through ExecuteRequestToProtectedUrl. Methods with a return type
 * return only the deserialized Data; the attach methods return nothing. The class keeps no state
 * besides the client, so the caller must carry the message and comment ids between the draft,
 * attach and publish calls. No await here uses ConfigureAwait(false).
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources;

public class MessagesResource : IMessagesResource
{
	private readonly IClient client;

	public MessagesResource(IClient client)
	{
		this.client = client;
	}

	/// <summary>
	/// The message id goes in the query rather than the path. AddTakeOptions is applied to the same
	/// request before it is sent, and the caller gets back the TakeResult wrapper, not a bare list.
	/// </summary>
	public async Task<TakeResult<Message>> GetMessageThreadDescAsync(string tenant, int messageId, TakeOptions options, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/thread/desc?messageId={messageId}", HttpMethod.Get)
			.AddTakeOptions(options);

		return (await client.ExecuteRequestToProtectedUrl<TakeResult<Message>>(request, ct)).Data;
	}

	/// <summary>
	/// The start time is written with the "O" round-trip format, so fractional seconds and the
	/// offset or Kind marker are kept. It is escaped before interpolation, so any "+" in an offset
	/// reaches the server encoded.
	/// </summary>
	public async Task<TakeResult<Message>> GetMessageThreadPartAsync(string tenant, int originMessageId, DateTime startingFrom, CancellationToken ct)
	{
		// No HttpMethod is passed here, so the constructor's default applies, unlike the explicit
		// Get in GetMessageThreadDescAsync. The origin message id is sent as the messageId query
		// value.
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/thread/desc/part?messageId={originMessageId}&startingFrom={Uri.EscapeDataString(startingFrom.ToString("O"))}");

		return (await client.ExecuteRequestToProtectedUrl<TakeResult<Message>>(request, ct)).Data;
	}

	/// <summary>
	/// All four ids go in the path and no body is posted. The response is deserialized as a Poll.
	/// </summary>
	public async Task<Poll> VoteAsync(string tenant, int originMessageId, int messageId, int pollId, int optionId, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/{originMessageId}/thread/{messageId}/polls/{pollId}/{optionId}", HttpMethod.Post);

		return (await client.ExecuteRequestToProtectedUrl<Poll>(request, ct)).Data;
	}

	/// <summary>
	/// A new message draft is posted to the tenant-level draft path, while PrepareAsync posts a
	/// reply draft under the origin message's id. Both read a MessageAttachmentsToken from the
	/// response.
	/// </summary>
	public async Task<MessageAttachmentsToken> PrepareNewMessageAsync(string tenant, NewMessage newMessage, CancellationToken ct)
	{
		var request = new RestRequest(tenant + "/api/messagingsystem/messages/draft", HttpMethod.Post)
			.AddBody(newMessage);

		return (await client.ExecuteRequestToProtectedUrl<MessageAttachmentsToken>(request, ct)).Data;
	}

	public async Task<MessageAttachmentsToken> PrepareAsync(string tenant, int originMessageId, MessageReply reply, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/{originMessageId}/draft", HttpMethod.Post)
			.AddBody(reply);

		return (await client.ExecuteRequestToProtectedUrl<MessageAttachmentsToken>(request, ct)).Data;
	}

	/// <summary>
	/// The attach methods share the path shape draft/{messageId}/attachments/{commentId}/{kind} and
	/// post the given array or object as the body. Those using the non-generic call hand no
	/// response data back to the caller.
	/// </summary>
	public async Task AttachPolls(string tenant, int messageId, int commentId, Poll[] poll, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/draft/{messageId}/attachments/{commentId}/polls", HttpMethod.Post)
			.AddBody(poll);

		await client.ExecuteRequestToProtectedUrl(request, ct);
	}

	public async Task AttachCases(string tenant, int messageId, int commentId, int[] cases, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/draft/{messageId}/attachments/{commentId}/cases", HttpMethod.Post)
			.AddBody(cases);

		await client.ExecuteRequestToProtectedUrl(request, ct);
	}

	public async Task AttachEvidences(string tenant, int messageId, int commentId, string[] evidenceIds, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/draft/{messageId}/attachments/{commentId}/evidences", HttpMethod.Post)
			.AddBody(evidenceIds);

		await client.ExecuteRequestToProtectedUrl(request, ct);
	}

	public async Task AttachVideoReferences(string tenant, int messageId, int commentId, AttachedVideoReferences videoReferences, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/draft/{messageId}/attachments/{commentId}/video_references", HttpMethod.Post)
			.AddBody(videoReferences);

		await client.ExecuteRequestToProtectedUrl(request, ct);
	}

	/// <summary>
	/// Unlike the other attach calls, this one returns a CustomVideoReference deserialized from the
	/// response to the posted video metadata.
	/// </summary>
	public async Task<CustomVideoReference> AttachCustomVideo(string tenant, int messageId, int commentId, UploadableVideo videoMetadata, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/draft/{messageId}/attachments/{commentId}/videos", HttpMethod.Post)
			.AddBody(videoMetadata);

		return (await client.ExecuteRequestToProtectedUrl<CustomVideoReference>(request, ct)).Data;
	}

	/// <summary>
	/// Publishing posts no body and addresses the message by id directly, outside the draft path
	/// used by the attach calls.
	/// </summary>
	public async Task<Message> PublishAsync(string tenant, int messageId, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/{messageId}/publish", HttpMethod.Post);

		return (await client.ExecuteRequestToProtectedUrl<Message>(request, ct)).Data;
	}

	public async Task<Message> GetMessageAsync(string tenant, int messageId, CancellationToken ct)
	{
		var request = new RestRequest($"{tenant}/api/messagingsystem/messages/{messageId}", HttpMethod.Get);

		return (await client.ExecuteRequestToProtectedUrl<Message>(request, ct)).Data;
	}
}
