using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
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
    }
}
