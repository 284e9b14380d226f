/*
 * Reads group data for a tenant by string ids: one member of a group, and the resources of a
 * group. Both requests fill named URL segments rather than interpolating the ids, and both return
 * the deserialized Data.
 */
using System.Threading.Tasks;
using System.Threading;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.DataContracts.Account;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.Groups
{
    public class GroupsHttpService : BaseHttpService, IGroupsHttpService
    {
        public GroupsHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<GroupMember> LoadGroupMember(Tenant tenant, string groupId, string userId, CancellationToken ct)
        {
            // The doubled braces in the interpolated string produce literal {gid} and {mid}
            // placeholders, which AddUrlSegment then replaces with groupId and userId.
            var request = new RestRequest(tenant.Url($"/api/groups/{{gid}}/members/{{mid}}"),
                System.Net.Http.HttpMethod.Get)
                .AddUrlSegment("gid", groupId)
                .AddUrlSegment("mid", userId);
            var resp = await ExecuteRequestToProtectedUrl<GroupMember>(request, ct);
            return resp.Data;
        }

        public async Task<GroupResources> LoadResources(Tenant tenant, string groupId, CancellationToken ct)
        {
            // No HTTP method is passed here, so the request uses the RestRequest constructor's
            // default.
            var request = new RestRequest(tenant.Url($"/api/groups/{{groupId}}/resources"))
                .AddUrlSegment("groupId", groupId);
            var resp = await ExecuteRequestToProtectedUrl<GroupResources>(request, ct);
            return resp.Data;
        }
    }
}
