using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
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
    }
}
