/*
 * Reads group data for Tenant.Current through an injected HTTP service: a member's pass properties
 * and the group's resource set.
 */
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data.Groups;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class GroupsService : IGroupsService
    {
        private readonly IGroupsHttpService _groupsHttpService;

        public GroupsService(IGroupsHttpService groupsHttpService)
        {
            _groupsHttpService = groupsHttpService;
        }

        public Task<PassProperties> LoadUserPropertiesInGroup(string groupId, string userId)
            => LoadUserPropertiesInGroup(groupId, userId, CancellationToken.None);

        /// <summary>
        /// Keeps only Properties.Pass from the loaded member, returning null when Properties or
        /// Pass is null.
        /// </summary>
        public async Task<PassProperties> LoadUserPropertiesInGroup(string groupId, string userId, CancellationToken ct)
            => (await _groupsHttpService.LoadGroupMember(Tenant.Current, groupId, userId, ct)).Properties?.Pass;

        /// <summary>
        /// Returns the HTTP task directly without awaiting it; unlike the method above, it has no
        /// overload without a token.
        /// </summary>
        public Task<GroupResources> LoadResources(string groupId, CancellationToken ct)
            => _groupsHttpService.LoadResources(Tenant.Current, groupId, ct);
    }
}
