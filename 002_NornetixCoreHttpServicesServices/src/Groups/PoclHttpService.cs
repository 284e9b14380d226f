/*
 * Reads POCL data for a tenant in the same pattern as the CME service: GetById and GetLast return
 * a PoclInfo sized by bunchSize, and GetItems posts a bunch string to get one TakeResult page of
 * activity items. Tenant is written as BusinessLogic.Tenant because that namespace is not imported
 * in this file.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data.Common;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.Groups
{
    public class PoclHttpService : BaseHttpService, IPoclHttpService
    {
        public PoclHttpService(IClient client) : base(client)
        {
        }

        public async Task<PoclInfo> GetById(BusinessLogic.Tenant tenant, int id, int bunchSize, CancellationToken ct)
        {
            // The bunch size is a query value, so id 3 with bunchSize 10 requests
            // api/pocl/3?bunchSize=10.
            var request = new RestRequest(tenant.Url($"api/pocl/{id}"), System.Net.Http.HttpMethod.Get);
            request.AddQueryParameter("bunchSize", bunchSize);
            var resp = await ExecuteRequestToProtectedUrl<PoclInfo>(request, ct);
            return resp.Data;
        }

        public async Task<TakeResult<PoclActivityItem>> GetItems(BusinessLogic.Tenant tenant, int groupId, string bunch, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/pocl/{groupId}/bunchofitems"), System.Net.Http.HttpMethod.Post);
            request.AddBody(bunch);
            var resp = await ExecuteRequestToProtectedUrl<TakeResult<PoclActivityItem>>(request, ct);
            return resp.Data;
        }

        public async Task<PoclInfo> GetLast(BusinessLogic.Tenant tenant, int bunchSize, CancellationToken ct)
        {
            // The same query as GetById but with no id in the path; the path alone selects which
            // record is returned.
            var request = new RestRequest(tenant.Url("api/pocl/last"), System.Net.Http.HttpMethod.Get);
            request.AddQueryParameter("bunchSize", bunchSize);
            var resp = await ExecuteRequestToProtectedUrl<PoclInfo>(request, ct);
            return resp.Data;
        }
    }
}
