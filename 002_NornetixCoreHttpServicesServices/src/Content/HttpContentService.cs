/*
 * Reads and changes tag and user-attribute data for content items of a tenant. It covers the
 * userattributes of one item, tagging and untagging an item, a tag summary, and a paged list of
 * tagged items of one type. Every method builds a RestRequest from a tenant.Url path, fills the
 * itemType and itemId placeholders with AddUrlSegment where the path has them, and sends it with
 * ExecuteRequestToProtectedUrl from BaseHttpService.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RestSharp.Portable;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;

namespace Nornetix.Core.HttpServices.Services.Content
{
    public class HttpContentService : BaseHttpService, IHttpContentService
    {
        public HttpContentService(IClient client) : base(client)
        {
        }

        public async Task<ContentUserAttributes> GetAttibutes(Tenant tenant, ItemType itemType, string itemId, CancellationToken ct)
        {
            var request = new RestRequest (tenant.Url ("/api/content/{itemType}/{itemId}/userattributes"), HttpMethod.Get)
                            .AddUrlSegment("itemType", itemType)
                            .AddUrlSegment("itemId", itemId);

            var response = await ExecuteRequestToProtectedUrl<ContentUserAttributes>(request, ct);

            return response.Data;
        }

        /// <summary>
        /// AddTag and RemoveTag use the same path and differ only in verb: PUT adds the tag and
        /// DELETE removes it. Both return the send task directly without awaiting it. The caller
        /// gets no response data, and any exception from the send surfaces only when that task is
        /// awaited.
        /// </summary>
        public Task AddTag(Tenant tenant, ItemType itemType, string itemId, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("/api/taggedcontent/{itemType}/{itemId}"), HttpMethod.Put)
                            .AddUrlSegment("itemType", itemType)
                            .AddUrlSegment("itemId", itemId);

            return ExecuteRequestToProtectedUrl(request, ct);
        }

        public Task RemoveTag(Tenant tenant, ItemType itemType, string itemId, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("/api/taggedcontent/{itemType}/{itemId}"), HttpMethod.Delete)
                                .AddUrlSegment("itemType", itemType)
                                .AddUrlSegment("itemId", itemId);

            return ExecuteRequestToProtectedUrl(request, ct);
        }

        public async Task<Summary> GetSummary(Tenant tenant, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("/api/taggedcontent/summary"), HttpMethod.Get);
            var response = await ExecuteRequestToProtectedUrl<Summary>(request, ct);

            return response.Data;
        }

        public async Task<TakeResult<ContentItem>> GetTaggedItems(Tenant tenant, ItemType itemType, TakeOptions options, CancellationToken ct)
        {
            // Only itemType is in this path. Which items, and how many, come from options through
            // AddTakeOptions.
            var request = new RestRequest(tenant.Url("/api/taggedcontent/{itemType}"), HttpMethod.Get)
                            .AddUrlSegment("itemType", itemType)
                            .AddTakeOptions(options);

            var response = await ExecuteRequestToProtectedUrl<TakeResult<ContentItem>>(request, ct);

            return response.Data;
        }
    }
}
