using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    /// <summary>
    /// Provides access to group (CME, VIP) data via HTTP.
    /// </summary>
    public interface ICmeHttpService
    {
        /// <summary>
        /// Get the CME groups to which user has registration timeframe is active.
        /// It's assumed that the group membership in progress.
        /// </summary>
        Task<List<CmeGroupShortInfo>> GetMyCmeGroups(Tenant tenant, CancellationToken ct);

        /// <summary>
        /// Looks up by one ID but returns a list, unlike the other lookups in this service.
        /// </summary>
        Task<IList<CmeGroupShortInfo>> GetMyCmeGroup(Tenant tenant, int id, CancellationToken ct);

        /// <summary>
        /// Get the CME groups with completed CME survey - 'PASS'
        /// </summary>
        Task<List<CmeGroupShortInfo>> GetMyCompletedCmeGroups(Tenant tenant, CancellationToken ct);

        /// <summary>
        /// Get a CME group topic as a lesson and nodes.
        /// </summary>
        Task<CmeInfo> GetById(Tenant tenant, int groupId, int bunchSize, CancellationToken ct);

        /// <summary>
        /// Provide a piece of a test results.
        /// </summary>
        /// <param name="groupId">Group ID</param>
        /// <returns>A piece of a test results.</returns>
        Task<TakeResult<TestItem>> GetItems(Tenant tenant, int groupId, string bunch, CancellationToken ct);
    }
}
