/*
 * Message-thread operations, each scoped by a tenant string and cancellable through a
 * CancellationToken. Two methods read threads, one casts a poll vote and two prepare a reply or a
 * new message, returning a MessageAttachmentsToken. The Attach methods target a message and
 * comment pair, and PublishAsync and GetMessageAsync take only a message id. The interface fixes
 * no call order between these steps.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Messages;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Http.Resources
{
    public interface IMessagesResource
    {
        /// <summary>
        /// Paged read that takes TakeOptions and returns a TakeResult slice of the thread.
        /// </summary>
        Task<TakeResult<Message>> GetMessageThreadDescAsync(string tenant, int messageId, TakeOptions options,
            CancellationToken ct);

        /// <summary>
        /// Unlike the paged read, this takes no TakeOptions and selects the part of the thread from
        /// the given start time.
        /// </summary>
        Task<TakeResult<Message>> GetMessageThreadPartAsync(string tenant, int originMessageId, DateTime startingFrom,
            CancellationToken ct);

        /// <summary>
        /// The vote is identified by origin message, message, poll and option, and the updated Poll
        /// is returned.
        /// </summary>
        Task<Poll> VoteAsync(string tenant, int originMessageId, int messageId, int pollId, int optionId,
            CancellationToken ct);

        Task<MessageAttachmentsToken> PrepareAsync(string tenant, int originMessageId, MessageReply reply,
            CancellationToken ct);

        Task<MessageAttachmentsToken> PrepareNewMessageAsync(string tenant, NewMessage newMessage, CancellationToken ct);

        Task AttachPolls(string tenant, int messageId, int commentId, Poll[] poll, CancellationToken ct);
        Task AttachCases(string tenant, int messageId, int commentId, int[] cases, CancellationToken ct);
        Task AttachEvidences(string tenant, int messageId, int commentId, string[] evidenceIds, CancellationToken ct);
        Task AttachVideoReferences(string tenant, int messageId, int commentId, AttachedVideoReferences videoReferences,
            CancellationToken ct);

        /// <summary>
        /// This is the only Attach method that returns a result, a CustomVideoReference built from
        /// the uploadable video metadata.
        /// </summary>
        Task<CustomVideoReference> AttachCustomVideo(string tenant, int messageId, int commentId,
            UploadableVideo videoMetadata, CancellationToken ct);

        Task<Message> PublishAsync(string tenant, int messageId, CancellationToken ct);

        Task<Message> GetMessageAsync(string tenant, int messageId, CancellationToken ct);
    }
}
