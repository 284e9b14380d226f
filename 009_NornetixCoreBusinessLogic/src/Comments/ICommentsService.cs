using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Comments
{
    /// <summary>
    /// Comment service interface
    /// </summary>
    public interface ICommentsService
    {
        /// <summary>
        /// [since v5.092] Vraci komentare uzivatele
        /// </summary>
        Task<TakeResult<UserPublicComment>> GetUserPublicComments(ObjectLink target, TakeOptions options, CancellationToken ct);

        Task<TakeResult<Comment>> GetComments(ContentLink target, TakeOptions options, CancellationToken ct);

        /// <summary>
        /// Builds the local copy shown while the comment is being posted; nothing is sent.
        /// </summary>
        Comment Preview(ContentLink target, string text, List<Data.Comments.CommentAttachment> attachments);

        Task<Comment> Post(ContentLink target, string text, List<Data.Comments.CommentAttachment> attachments);
    }
}
