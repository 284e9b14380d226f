/*
 * Reads and posts comments over HTTP through the request helpers of BaseHttpService. The read
 * methods send a GET with the target and the paging options and return the Data of a TakeResult.
 * Post wraps target, text and attachments in a PostCommentRequest. It either sends that as the
 * body or adds it as a JSON parameter beside file parameters, depending on whether any attachments
 * are given.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp.Portable;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Comments;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Extentions;
using Nornetix.Core.HttpServices.Helpers;
using Nornetix.Core.HttpServices.Tools;

namespace Nornetix.Core.HttpServices.Services.Comments
{
    public class CommentsHttpService : BaseHttpService, ICommentsHttpService
    {
        public CommentsHttpService(IClient client) : base(client)
        {
        }

        public async Task<TakeResult<UserPublicComment>> GetUserPublicComments(Tenant current, ObjectLink target, TakeOptions options, CancellationToken ct)
        {
            // Only target.Id is taken from the target, and it fills the userId path segment.
            // Paging comes from options.
            var request = new RestRequest("{tenant}/api/users/comments/{userId}", HttpMethod.Get)
                .AddUrlSegment("tenant", "2")
                .AddUrlSegment("userId", target.Id)
                .AddTakeOptions(options);

            var response = await this.ExecuteRequestToProtectedUrl<TakeResult<UserPublicComment>>(request, ct);

            return response.Data;
        }

        public async Task<TakeResult<CommentContract>> GetComments(Tenant current, ContentLink target, TakeOptions options, CancellationToken ct)
        {
            var request = new RestRequest(current.Url("api/comments"), HttpMethod.Get)
                .AddContentTarget(target)
                .AddTakeOptions(options);

            var response = await this.ExecuteRequestToProtectedUrl<TakeResult<CommentContract>>(request, ct);

            return response.Data;
        }

        /// <summary>
        /// Attachments hold local file paths; with any, the request goes as JSON next to the
        /// file parts, else the request is the body.
        /// </summary>
        public async Task<CommentContract> Post(Tenant current, ContentLink target, string text, List<Data.Comments.CommentAttachment> attachments, CancellationToken ct)
        {
            var contract = new PostCommentRequest { Target = target, Text = text, CommentAttachments = attachments };
            var request = new RestRequest(current.Url("api/comments/"), HttpMethod.Post);

            // A null list makes attachments?.Count null, and null > 0 is false. So a null list and
            // an empty list both take the plain body path.
            if (attachments?.Count > 0)
            {
                // Json.NET serializes the whole contract, attachments included, and it is added as
                // a parameter named application/json. AttachmentsHelper then adds file parameters
                // from the same list.
                request.AddParameter("application/json", JsonConvert.SerializeObject(contract));
                AttachmentsHelper.AddAttachmentFilesParameters(request, attachments);
            }
            else
            {
                // When there are no files, the contract itself is the request body and the library
                // serializes it.
                request.AddBody(contract);
            }

            var response = await this.ExecuteRequestToProtectedUrl<CommentContract>(request, ct);

            return response.Data;
        }
    }
}
