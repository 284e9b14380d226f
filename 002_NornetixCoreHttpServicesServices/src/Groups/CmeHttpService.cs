/*
 * Wraps a tenant's CME endpoints in typed async calls: each method resolves a relative path
 * through tenant.Url, awaits the base class's ExecuteRequestToProtectedUrl with the expected
 * response type, and returns the deserialized Data. GetById reads a group along with a bunch size,
 * GetItems posts a bunch string to fetch one batch of items, and the rest read the api/cme/my and
 * api/cme/completed lists. No state is kept beyond the client handed to the base class.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data.Common;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.Groups
{
    public class CmeHttpService : BaseHttpService, ICmeHttpService
    {
        public CmeHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<CmeInfo> GetById(Tenant tenant, int groupId, int bunchSize, CancellationToken ct)
        {
            // The bunch size travels in the query string, so groupId 7 with bunchSize 20 requests
            // api/cme/7?bunchSize=20.
            var request = new RestRequest(tenant.Url($"api/cme/{groupId}"), System.Net.Http.HttpMethod.Get);
            request.AddQueryParameter("bunchSize", bunchSize);
            var resp = await ExecuteRequestToProtectedUrl<CmeInfo>(request, ct);
            return resp.Data;
        }

        public async Task<TakeResult<TestItem>> GetItems(Tenant tenant, int groupId, string bunch, CancellationToken ct)
        {
            // The bunch string is the entire request body, and the reply is read as one TakeResult
            // page of TestItem.
            var request = new RestRequest(tenant.Url($"api/cme/{groupId}/bunchofitems"), System.Net.Http.HttpMethod.Post);
            request.AddBody(bunch);
            var resp = await ExecuteRequestToProtectedUrl<TakeResult<TestItem>>(request, ct);
            return resp.Data;
        }

        public async Task<List<CmeGroupShortInfo>> GetMyCmeGroups(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/cme/my"), System.Net.Http.HttpMethod.Get);
            var resp = await ExecuteRequestToProtectedUrl<List<CmeGroupShortInfo>>(request, ct);
            return resp.Data;
        }

        public async Task<IList<CmeGroupShortInfo>> GetMyCmeGroup(Tenant tenant, int id, CancellationToken ct)
        {
            // The path takes a single id, yet the response is read as a list of short infos.
            var request = new RestRequest(tenant.Url($"api/cme/my/{id}"), System.Net.Http.HttpMethod.Get);
            var resp = await ExecuteRequestToProtectedUrl<IList<CmeGroupShortInfo>>(request, ct);
            return resp.Data;
        }

        public async Task<List<CmeGroupShortInfo>> GetMyCompletedCmeGroups(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/cme/completed"), System.Net.Http.HttpMethod.Get);
            var resp = await ExecuteRequestToProtectedUrl<List<CmeGroupShortInfo>>(request, ct);
            return resp.Data;
        }
    }
}
