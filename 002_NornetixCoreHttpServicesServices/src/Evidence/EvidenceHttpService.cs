/*
 * Reads evidence data for a tenant: paged lists of posted evidence, a user's publications,
 * evidence related to a target, a bubble chart for a target, and single posts by id or by
 * pubmedId, plus an import call. Each method builds a GET request under api/evidence, sends it
 * with ExecuteRequestToProtectedUrl from BaseHttpService, and returns the reply's Data. The three
 * list methods share one shape. A null Data gives null. Otherwise a new TakeResult is built with
 * the paging fields copied and Items turned into a List.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.HttpServices.Extentions;
using Nornetix.Core.HttpServices.Tools;

namespace Nornetix.Core.HttpServices.Services.Evidence
{
    public class EvidenceHttpService : BaseHttpService, IEvidenceHttpService
    {
        public EvidenceHttpService(IClient client) : base(client)
        {
        }

        public async Task<TakeResult<EvidenceItem>> GetPostedEvidence(Tenant tenant, TakeOptions options, EvidenceSearchParam searchParam, CancellationToken ct)
        {
            // Each field of searchParam is sent through AddNonDefaultParameter under a literal
            // query name. Renaming a property on searchParam therefore does not change the name
            // sent to the server.
            var request = new RestRequest(tenant.Url("api/evidence/list"), HttpMethod.Get)
                .AddTakeOptions(options)
                .AddNonDefaultParameter("Category", searchParam.Category)
                .AddNonDefaultParameter("CreatedBy", searchParam.CreatedBy)
                .AddNonDefaultParameter("DiagnosisSearch", searchParam.DiagnosisSearch)
                .AddNonDefaultParameter("SortByAddDate", searchParam.SortByAddDate)
                .AddNonDefaultParameter("SortByPublishDate", searchParam.SortByPublishDate)
                .AddNonDefaultParameter("SortByResponses", searchParam.SortByResponses)
                .AddNonDefaultParameter("Specialty", searchParam.Specialty)
                .AddNonDefaultParameter("TopicId", searchParam.TopicId);

            var result = (await ExecuteRequestToProtectedUrl<TakeResult<EvidenceItem>>(request, ct)).Data;

            // A missing reply body gives null rather than an empty page, so callers have to check
            // for null.
            if (result == null)
                return null;

            // The copy keeps Total, Skip, Take and NextHint as received and materializes Items
            // with ToList. The returned page therefore always holds a List, whatever sequence type
            // the reply carried.
            return new TakeResult<EvidenceItem>()
            {
                Total = result.Total,
                Skip = result.Skip,
                Take = result.Take,
                Items = result.Items.ToList(),
                NextHint = result.NextHint
            };
        }

        public async Task<TakeResult<EvidenceItem>> GetUserPublications(Tenant tenant, TakeOptions options, string userId, CancellationToken ct)
        {
            // userId is interpolated into the path as given, instead of going through
            // AddUrlSegment like the placeholders in the other services.
            var request = new RestRequest(tenant.Url($"api/evidence/user/{userId}/publications"), HttpMethod.Get)
                .AddTakeOptions(options);

            var result = (await ExecuteRequestToProtectedUrl<TakeResult<EvidenceItem>>(request, ct)).Data;

            if (result == null)
                return null;

            return new TakeResult<EvidenceItem>()
                         {
                             Total = result.Total,
                             Skip = result.Skip,
                             Take = result.Take,
                             Items = result.Items.ToList(),
                             NextHint = result.NextHint
                         };
        }

        public async Task<TakeResult<EvidenceItem>> GetRelatedEvidences(Tenant tenant, TakeOptions options, EvidenceTarget target, CancellationToken ct, EvidenceDisplayMode? display = null, SortMode? sort = null)
        {
            // target.Type and target.Id form the path. display and sort are optional and default
            // to null when the caller omits them.
            var request = new RestRequest(tenant.Url($"api/evidence/related/{target.Type}/{target.Id}"), HttpMethod.Get)
                            .AddTakeOptions(options)
                            .AddNonDefaultParameter("display", display)
                            .AddNonDefaultParameter("sort", sort);

            var result = (await ExecuteRequestToProtectedUrl<TakeResult<EvidenceItem>>(request, ct)).Data;

            if (result == null)
                return null;

            return new TakeResult<EvidenceItem>()
            {
                Total = result.Total,
                Skip = result.Skip,
                Take = result.Take,
                Items = result.Items.ToList(),
                NextHint = result.NextHint
            };
        }

        public async Task<BubbleChart> GetRelatedChart(Tenant tenant, EvidenceTarget target, CancellationToken ct, EvidenceDisplayMode? display = null)
        {
            // The chart uses the same target path shape as GetRelatedEvidences, with chart in
            // place of related, and it takes no paging options.
            var request = new RestRequest(tenant.Url($"api/evidence/chart/{target.Type}/{target.Id}"), HttpMethod.Get)
                            .AddNonDefaultParameter("display", display);

            return (await ExecuteRequestToProtectedUrl<BubbleChart>(request, ct)).Data;
        }

        public async Task<PostDetails> GetPostById(Tenant tenant, int postId, CancellationToken ct)
        {
            // GetPostById and GetPostByPmid call the same api/evidence/post path. Only the
            // parameter name, id or pubmedId, tells the server which kind of key is sent.
            var request = new RestRequest(tenant.Url("api/evidence/post"), HttpMethod.Get)
                            .AddNonDefaultParameter("id", postId);

            return (await ExecuteRequestToProtectedUrl<PostDetails>(request, ct)).Data;
        }

        public async Task<PostDetails> GetPostByPmid(Tenant tenant, int pubmedId, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/evidence/post"), HttpMethod.Get)
                            .AddNonDefaultParameter("pubmedId", pubmedId);

            return (await ExecuteRequestToProtectedUrl<PostDetails>(request, ct)).Data;
        }

        public async Task<PostDetails> ImportPost(Tenant tenant, int pubmedId, CancellationToken ct)
        {
            // Import is a GET with a pubmedId parameter, like the lookup, but it goes to the
            // import path.
            var request = new RestRequest(tenant.Url("api/evidence/import"), HttpMethod.Get)
                            .AddNonDefaultParameter("pubmedId", pubmedId);

            return (await ExecuteRequestToProtectedUrl<PostDetails>(request, ct)).Data;
        }
    }
}
