/*
 * Reads group data. GetClasses filters a tenant's group classes by include and exclude lists, and
 * List pages through group listings at a caller-supplied Uri.
 */
using System;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class GroupsResource
  {
    private readonly IClient client;

    public GroupsResource(IClient client) {
      this.client = client;
    }

    /// <summary>
    /// filter may be null; the null-conditional operators then pass null for both arrays instead of
    /// throwing.
    /// </summary>
    public async Task<IList<GroupClass>> GetClasses(string tenant, GroupClassFilter filter, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/groups/classes", HttpMethod.Get)
        .AddUrlSegment("tenant", tenant)
        .AddArray("include", filter?.Include)
        .AddArray("exclude", filter?.Exclude);

      var result = await client.ExecuteRequestToProtectedUrl<IList<GroupClass>>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    public async Task<TakeResult<GroupListingItem>> List(Uri url, TakeOptions options, CancellationToken ct) {
      // Only paging options are added, so the Uri must already point at the intended listing.
      var request = new RestRequest(url).AddTakeOptions(options);
      var result = await client.ExecuteRequestToProtectedUrl<TakeResult<GroupListingItem>>(request, ct).ConfigureAwait(false);
      return result.Data;
    }
  }
}
