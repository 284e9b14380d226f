using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    /// <summary>
    /// Working with CME group service 
    /// </summary>
    public interface ICmeService
    {
        /// <summary>
        /// Get the CME groups to which user has registration timeframe is active.
        /// It's assumed that the group membership in progress.
        /// </summary>
        Task<List<CmeGroupShortInfo>> GetMyCmeGroups();

        /// <summary>
        /// Same as the token-free overload, but can be cancelled.
        /// </summary>
        Task<List<CmeGroupShortInfo>> GetMyCmeGroups(CancellationToken ct);

        /// <summary>
        /// Get the CME groups with completed CME survey - 'PASS'
        /// </summary>
        Task<List<CmeGroupShortInfo>> GetMyCompletedCmeGroups();

        /// <summary>
        /// Completed means the CME survey is submitted.
        /// </summary>
        Task<List<CmeGroupShortInfo>> GetMyCompletedCmeGroups(CancellationToken ct);

        /// <summary>
        /// Get a CME group topic as a lesson and nodes. Take 'size' nodes.
        /// </summary>
        Task<CmeInfo> GetById(int groupId, int bunchSize);

        /// <summary>
        /// bunchSize sets how many nodes come back in the first page.
        /// </summary>
        Task<CmeInfo> GetById(int groupId, int bunchSize, CancellationToken ct);

    /// <summary>
    /// Provide a one bunch of a test results.
    /// </summary>
    /// <param name="groupId">Group ID</param>
    /// <returns>A piece of a test results.</returns>
    Task<TakeResult<TestItem>> GetItems(int groupId, string bunch);

        /// <summary>
        /// bunch is a text key for the page, passed on to ICmeHttpService.GetItems.
        /// </summary>
        Task<TakeResult<TestItem>> GetItems(int groupId, string bunch, CancellationToken ct);
    }
}
