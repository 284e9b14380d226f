/*
 * Wraps the case endpoints of a tenant's API. Each method builds a RestRequest against a path
 * resolved through tenant.Url, sends it with ExecuteRequestToProtectedUrl inherited from
 * BaseHttpService, and returns the Data of the typed response. The IClient given to the
 * constructor goes to the base class, which does the sending, and the methods keep no state of
 * their own, so they can be called in any order.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RestSharp.Portable;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Extentions;
using Nornetix.Core.HttpServices.Tools;

namespace Nornetix.Core.HttpServices.Services.Cases
{
    public class CasesHttpService : BaseHttpService, ICasesHttpService
    {
        public CasesHttpService(IClient client) : base(client)
        {
        }

        public async Task<CaseItem> GetCase(Tenant tenant, string id, CancellationToken ct)
        {
            // AddUrlSegment fills the {id} placeholder in the path, so the caller passes the raw
            // id, not a built path.
            var request = new RestRequest(tenant.Url("api/cases/{id}"), HttpMethod.Get)
                .AddUrlSegment("id", id);

            var result = await ExecuteRequestToProtectedUrl<CaseItem>(request, ct);

            return result.Data;
        }

        public async Task<TakeResult<CaseBrief>> GetCases(Tenant tenant, CaseSearchCriteria criteria, TakeOptions options, CancellationToken ct)
        {
            // Each search filter from criteria goes through AddNonDefaultParameter, but order is
            // always added with AddQueryParameter. AddTakeOptions applies paging from options
            // last.
            var request = new RestRequest(tenant.Url("api/cases"), HttpMethod.Get)
                            .AddNonDefaultParameter("query", criteria.Query)
                            .AddNonDefaultParameter("speciality", criteria.Speciality)
                            .AddNonDefaultParameter("topic", criteria.Topic)
                            .AddNonDefaultParameter("category", criteria.Category)
                            .AddNonDefaultParameter("author", criteria.Author)
                            .AddQueryParameter("order", criteria.Order)
                            .AddTakeOptions(options);
            
            var result = await ExecuteRequestToProtectedUrl<TakeResult<CaseBrief>>(request, ct);

            return result.Data;
        }

        public async Task<System.Collections.Generic.List<CaseBrief>> GetOwnedCases(Tenant tenant, CancellationToken ct)
        {
            // No parameters are added, so the path alone selects the owned cases. The reply is
            // read as a plain List, not a paged TakeResult.
            var request = new RestRequest(tenant.Url("api/cases/owned"), HttpMethod.Get);

            var result = await ExecuteRequestToProtectedUrl<System.Collections.Generic.List<CaseBrief>>(request, ct);

            return result.Data;
        }
    }
}
