using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RestSharp.Portable;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;

namespace Nornetix.Core.HttpServices.Services.Comments
{
    public class CommentsHttpService : BaseHttpService, ICommentsHttpService
    {
        public CommentsHttpService(IClient client) : base(client)
        {
        }

        /// <summary>
        /// Built as a relative route, not through tenant.Url like the other services. Both segments
        /// are filled by AddUrlSegment, with the user id taken from target.Id.
        /// </summary>
        public async Task<TakeResult<UserPublicComment>> GetUserPublicComments(Tenant current, ObjectLink target, TakeOptions options, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/users/comments/{userId}", HttpMethod.Get)
                .AddUrlSegment("tenant", "2")
                .AddUrlSegment("userId", target.Id)
                .AddTakeOptions(options);

            var response = await this.ExecuteRequestToProtectedUrl<TakeResult<UserPublicComment>>(request, ct);

            return response.Data;
        }
    }
}
