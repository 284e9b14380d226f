/*
 * Builds GET requests for a tenant's search endpoints and returns what they send back. Each method
 * starts a RestRequest from the tenant URL and adds optional query parameters. Paging is added
 * through AddTakeOptions, and the request goes to the inherited ExecuteRequestToProtectedUrl. The
 * three KeywordSearchResult methods handle contentType and sort/order the same way. Search instead
 * repackages a TakeResult<SearchHit> as a SearchResult. In all four methods, a null Data gives a
 * null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Http.Misc;
using Nornetix.CrossCutting.Extensions;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.Search
{
    /// <summary>
    /// Holds no state of its own beyond what it passes to the base constructor; the tenant is
    /// supplied on every call.
    /// </summary>
    public class SearchHttpService : BaseHttpService, ISearchHttpService
    {
        public SearchHttpService(Tools.IClient client) : base(client)
        {
        }

        /// <summary>
        /// Searches authored content across the tenant. contentType is added only when it is
        /// non-empty, and sort/order only when sortFilter is non-null, so leaving either out sends
        /// neither parameter.
        /// </summary>
        public async Task<KeywordSearchResult> AuthoredSearch(Tenant tenant, TakeOptions options, string contentType, SortFiltersMapOption sortFilter, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/authoredsearch"), HttpMethod.Get);

            if (!string.IsNullOrEmpty(contentType))
                request.AddQueryParameter("contentType", contentType);

            if (sortFilter != null)
            {
                // Sort and order are sent together; order 0 is "desc", any other value becomes "asc".
                request.AddQueryParameter("sort", sortFilter.SortUrlParamName);

                request.AddQueryParameter(@"order", sortFilter.SortOrder == 0 ? "desc" : "asc");
            }

            request.AddTakeOptions(options);

            var response = await ExecuteRequestToProtectedUrl<KeywordSearchResult>(request, ct);

            // A response whose Data is null comes back to the caller as null, so callers must
            // check for it.
            if (response.Data == null)
                return null;

            return response.Data;
        }

        /// <summary>
        /// Uses the same query shape as the tenant-wide overload but scopes it to one user through
        /// the path. For example, userId 42 gives api/authoredsearch/users/42.
        /// </summary>
        public async Task<KeywordSearchResult> AuthoredSearch(int userId, Tenant tenant, TakeOptions options, string contentType, SortFiltersMapOption sortFilter, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url($"api/authoredsearch/users/{userId}"), HttpMethod.Get);

            if (!string.IsNullOrEmpty(contentType))
                request.AddQueryParameter("contentType", contentType);

            if (sortFilter != null)
            {
                request.AddQueryParameter("sort", sortFilter.SortUrlParamName);

                request.AddQueryParameter(@"order", sortFilter.SortOrder == 0 ? "desc" : "asc");
            }

            request.AddTakeOptions(options);

            var response = await ExecuteRequestToProtectedUrl<KeywordSearchResult>(request, ct);

            if (response.Data == null)
                return null;

            return response.Data;
        }

        /// <summary>
        /// customFilter must not be null, because it is enumerated without a check. Each of its
        /// entries becomes its own query parameter, added after search and before contentType, sort
        /// and paging.
        /// </summary>
        public async Task<KeywordSearchResult> KeywordSearch(
          Tenant tenant,
          TakeOptions options,
          string searchValue,
          Dictionary<string, List<string>> customFilter,
          string contentType,
          SortFiltersMapOption sortFilter,
          CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/keywordsearch"), HttpMethod.Get);
            request.AddQueryParameter("search", searchValue);

            // Each list is joined into one comma-separated value under its key. For example,
            // {"tags": ["a","b"]} sends tags=a,b, and an empty list sends an empty value.
            foreach (var item in customFilter)
            {
                var param = string.Join(",", item.Value);
                request.AddQueryParameter(item.Key, param);
            }

            if (!string.IsNullOrEmpty(contentType))
                request.AddQueryParameter("contentType", contentType);

            if (sortFilter != null)
            {
                request.AddQueryParameter("sort", sortFilter.SortUrlParamName);

                request.AddQueryParameter(@"order", sortFilter.SortOrder == 0 ? "desc" : "asc");
            }

            request.AddTakeOptions(options);

            var response = await ExecuteRequestToProtectedUrl<KeywordSearchResult>(request, ct);

            if (response.Data == null)
                return null;

            return response.Data;
        }

        /// <summary>
        /// searchHitTypes is sent as an array parameter through AddArray, along with the query text
        /// and paging.
        /// </summary>
        public async Task<SearchResult> Search(Tenant tenant, string query, TakeOptions options, string[] searchHitTypes, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/search"), HttpMethod.Get)
                            .AddQueryParameter("query", query)
                            .AddTakeOptions(options)
                            .AddArray("searchHitTypes", searchHitTypes);


            var takeResult = (await ExecuteRequestToProtectedUrl<TakeResult<SearchHit>>(request, ct)).Data;

            if (takeResult == null)
                return null;

            // Total, Skip and Take are copied unchanged. Items passes through SelfOrEmpty and is
            // copied into a new List, so the result does not share the deserialized list.
            return new SearchResult
            {
                Total = takeResult.Total,
                Skip = takeResult.Skip,
                Take = takeResult.Take,
                Items = takeResult.Items.SelfOrEmpty().Select(x => x).ToList()
            };
        }
    }
}
