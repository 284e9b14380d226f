using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.BusinessLogic.Comments
{
    public class CommentsService : ICommentsService
    {
        private readonly ICommentsHttpService _httpService;

        public CommentsService(ICommentsHttpService httpService)
        {
            _httpService = httpService;
        }

        /// <summary>
        /// Scoped to the current site through Tenant.Current, read at call time.
        /// </summary>
        public async Task<TakeResult<UserPublicComment>> GetUserPublicComments(ObjectLink target, TakeOptions options, CancellationToken ct)
        {
            return await _httpService.GetUserPublicComments(Tenant.Current, target, options, ct);
        }
    }
}
