using Nornetix.Core.Data.Common;
using Nornetix.Core.DataContracts.Account;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    /// <summary>
    /// Provides access to group data from HTTP API service.
    /// </summary>
    public interface IGroupsHttpService
    {
        /// <summary>
        /// Returns a GroupMember; IGroupsService turns this into PassProperties.
        /// </summary>
        Task<GroupMember> LoadGroupMember(Tenant tenant, string groupId, string userId, CancellationToken ct);

        /// <summary>
        /// Load supported services for current group.
        /// </summary>
        Task<GroupResources> LoadResources(Tenant tenant, string groupId, CancellationToken ct);    
    }
}
