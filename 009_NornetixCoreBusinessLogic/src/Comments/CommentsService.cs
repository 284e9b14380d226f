/*
 * Comment operations for the current tenant through the comments HTTP service. These cover paging
 * a user's public comments, paging the comments on a content item converted into Comment objects,
 * building a local preview, and posting. Preview makes no network call and stamps the signed-in
 * user as author. Post sends the text and attachments with no cancellation and converts the
 * server's reply with AsComment.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Converters;

namespace Nornetix.Core.BusinessLogic.Comments
{
    public class CommentsService : ICommentsService
    {
        private readonly ICommentsHttpService _httpService;

        public CommentsService(ICommentsHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<TakeResult<UserPublicComment>> GetUserPublicComments(ObjectLink target, TakeOptions options, CancellationToken ct)
        {
            return await _httpService.GetUserPublicComments(Tenant.Current, target, options, ct);
        }

        public async Task<TakeResult<Comment>> GetComments(ContentLink target, TakeOptions options, CancellationToken ct)
        {
            var result = await _httpService.GetComments(Tenant.Current, target, options, ct);
            // Each returned comment contract is mapped to a Comment with AsComment.
            return result.ConvertTakeResult(c => c.AsComment());
        }

        /// <summary>
        /// The preview carries the signed-in user as author and the attachments as given.
        /// </summary>
        public Comment Preview(ContentLink target, string text, List<Data.Comments.CommentAttachment> attachments)
        {
            // Date is set in UTC, matching the ToLocalTime conversion in Comment.GetDateString,
            // though the Preview state makes that method return an empty string.
            return new Comment
            {
                Type = ItemType.Comment,
                Author = App.Session.GetCurrentUser(true).Brief(),
                Date = DateTime.UtcNow,
                Target = target,
                Text = text,
                State = CommentState.Preview,
                CommentAttachments = attachments
            };
        }

        public async Task<Comment> Post(ContentLink target, string text, List<Data.Comments.CommentAttachment> attachments)
        {
            // CancellationToken.None is passed, so a post cannot be cancelled once started.
            var result = await _httpService.Post(Tenant.Current, target, text, attachments, CancellationToken.None);
            return result.AsComment();
        }
    }
}
