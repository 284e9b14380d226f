/*
 * Queries the PubMed endpoints: search, autocomplete, abstracts by PMID and full articles by
 * PMCID. The relative "2/api/pubmed" paths resolve against the client's base address, not against
 * a tenant URL, and requests go through ExecuteRequest rather than the protected variant. Each
 * method returns the deserialized Data; Search additionally copies its page into a new TakeResult.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.CrossCutting.Extensions;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.Pubmed
{
    public class PubmedHttpService : BaseHttpService, IPubmedHttpService
    {
        public PubmedHttpService(IClient client) : base(client)
        {
        }

        public async Task<TakeResult<SearchResultItem>> Search(string query, TakeOptions options, CancellationToken ct)
        {
            // Paging comes from AddTakeOptions. The method=info and crop=200 parameters are fixed
            // and sent with every search.
            var request = new RestRequest("2/api/pubmed/search", HttpMethod.Get)
                            .AddQueryParameter("query", query)
                            .AddTakeOptions(options)
                            .AddQueryParameter("method", "info")
                            .AddQueryParameter("crop", 200);

            var response = await ExecuteRequest<TakeResult<SearchResultItem>>(request, ct);

            // A null Data gives null. Otherwise every paging field is copied as is, and Items is
            // rebuilt as a new List through SelfOrEmpty and an identity Select.
            return response.Data == null
                ? null
                : new TakeResult<SearchResultItem>
                {
                    Total = response.Data.Total,
                    Skip = response.Data.Skip,
                    Take = response.Data.Take,
                    Items = response.Data.Items.SelfOrEmpty().Select(x=>x).ToList(),
                    NextHint = response.Data.NextHint
                };
        }

        public async Task<string[]> Autocomplete(string query, CancellationToken ct)
        {
            var request = new RestRequest("2/api/pubmed/complete", HttpMethod.Get)
                .AddQueryParameter("query", query);
            var response = await ExecuteRequest<string[]>(request, ct);

            // Returns Data unchanged, including when it is null.
            return response.Data == null ? null : response.Data;
        }

        public async Task<DocumentShortInfo> GetAbstract(int pmid, CancellationToken ct)
        {
            // The integer PMID is put into the {pmid} path segment.
            var request = new RestRequest("2/api/pubmed/{pmid}/abstract", HttpMethod.Get)
                .AddUrlSegment("pmid", pmid);
            var response = await ExecuteRequest<DocumentShortInfo>(request, ct);

            return response.Data == null ? null : response.Data;
        }

        public async Task<DocumentFullInfo> GetFullArticle(int pmcid, CancellationToken ct)
        {
            // The full-text endpoint is addressed by PMCID, not by the PMID that GetAbstract uses.
            var request = new RestRequest("2/api/pubmed/{pmcid}/full", HttpMethod.Get)
                .AddUrlSegment("pmcid", pmcid);
            var response = await ExecuteRequest<DocumentFullInfo>(request, ct);

            return response.Data == null ? null : response.Data;
        }
    }
}
