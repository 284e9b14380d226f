/*
 * Declares the HTTP calls for comments, each scoped to a Tenant. They cover a user's public
 * comments for a target, the paged comments on a content link, and posting a new comment with
 * attachments.
 */
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Comments;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Comments
{
    /// <summary>
    /// Provides HTTP connection to comment API
    /// </summary>
    public interface ICommentsHttpService
    {       
        /// <summary>
        /// [since v5.092] Vraci komentare uzivatele
        /// </summary>
        Task<TakeResult<UserPublicComment>> GetUserPublicComments(Tenant current, ObjectLink target, TakeOptions options, CancellationToken ct);

        /// <summary>
        /// Returns CommentContract transport objects, whereas ICommentsService.GetComments returns
        /// Comment.
        /// </summary>
        Task<TakeResult<CommentContract>> GetComments(Tenant current, ContentLink target, TakeOptions options, CancellationToken ct);

        /// <summary>
        /// Takes a CancellationToken, unlike ICommentsService.Post.
        /// </summary>
        Task<CommentContract> Post(Tenant current, ContentLink target, string text, List<Data.Comments.CommentAttachment> attachments, CancellationToken ct);
    }
}
