/*
 * Declares tenant-scoped fetching of PoclInfo by ID or the latest one, each sized by bunchSize. It
 * also declares fetching paged PoclActivityItem results for a group and bunch.
 */
using Nornetix.Core.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public interface IPoclHttpService
    {
        Task<PoclInfo> GetById(Tenant tenant, int id, int bunchSize, CancellationToken ct);
        Task<PoclInfo> GetLast(Tenant tenant, int bunchSize, CancellationToken ct);
        Task<TakeResult<PoclActivityItem>> GetItems(Tenant tenant, int groupId, string bunch, CancellationToken ct);
    }
}
