/*
 * Case queries scoped to the current tenant. One case, the user's own cases and searched pages of
 * cases come from the cases HTTP service, while any case list addressed by a resource link is
 * paged through the API client. CaseSearchCriteria carries the optional query, filters and order
 * for a search.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic.Cases
{
    public class CaseSearchCriteria
    {
        public string Query { get; set; }
        public string Speciality { get; set; }
        public string Topic { get; set; }
        public string Category { get; set; }
        public string Author { get; set; }
        public ContentOrder Order { get; set; }
    }

    public class CasesService: ICasesService
    {
        private readonly ICasesHttpService _http;
        private readonly IApiService _api;

        public CasesService(ICasesHttpService http, IApiService api)
        {
            _http = http;
            _api = api;
        }

        public Task<CaseItem> GetCase(string id, CancellationToken ct)
        {
            return _http.GetCase(Tenant.Current, id, ct);
        }

        public Task<List<CaseBrief>> GetOwnedCases(CancellationToken ct)
        {
            return _http.GetOwnedCases(Tenant.Current, ct);
        }

        public Task<TakeResult<CaseBrief>> GetCases(CaseSearchCriteria criteria, TakeOptions options, CancellationToken ct)
        {
            return _http.GetCases(Tenant.Current, criteria, options, ct);
        }

        public async Task<TakeResult<CaseBrief>> List(IResourceLink link, TakeOptions options, CancellationToken ct)
        {
            // Only the link's URL is used, and ConfigureAwait(false) lets the continuation run off
            // the caller's context.
            return await _api.Cases.List(link.Url, options, ct).ConfigureAwait(false);
        }

        public ResourceLink GroupCasesLink(string groupId)
        {
            // Builds a relative URL from the tenant id and group id, so tenant "t1" and group "g5"
            // give "/t1/api/groups/g5/cases", which can be passed to List.
            return new ResourceLink($"/{Tenant.Current.Id}/api/groups/{groupId}/cases");
        }
    }
}
