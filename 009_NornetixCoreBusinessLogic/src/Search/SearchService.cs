/*
 * Passes search calls through to the search HTTP service and adds the current tenant to each one.
 * Results come back unchanged. The service keeps no state besides the injected HTTP service.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.BusinessLogic.Search
{
    public class SearchService : ISearchService
    {
        private readonly ISearchHttpService _service;

        public SearchService(ISearchHttpService service)
        {
            _service = service;
        }

        /// <summary>
        /// This overload delegates with CancellationToken.None, so the caller cannot cancel the
        /// search.
        /// </summary>
        public async Task<SearchResult> Search(string query, TakeOptions options, string[] searchHitTypes)
        {
            return await this.Search(query, options, searchHitTypes, CancellationToken.None);
        }

        public async Task<SearchResult> Search(string query, TakeOptions options, string[] searchHitTypes, CancellationToken ct)
        {
            var result = await _service.Search(Tenant.Current, query, options, searchHitTypes, ct);

            return result;
        }

        /// <summary>
        /// The filter dictionary, content type and sort option are forwarded as given, with no
        /// checks or defaults here.
        /// </summary>
        public async Task<KeywordSearchResult> KeywordSearch(TakeOptions options, string searchValue, Dictionary<string, List<string>> customFilter, string contentType, SortFiltersMapOption sortFilter, CancellationToken ct)
        {
            var result = await _service.KeywordSearch(Tenant.Current, options, searchValue, customFilter, contentType, sortFilter, ct);

            return result;
        }

        public async Task<KeywordSearchResult> AuthoredSearch(TakeOptions options, string contentType, SortFiltersMapOption sortFilter, CancellationToken ct)
        {
            var result = await _service.AuthoredSearch(Tenant.Current, options, contentType, sortFilter, ct);

            return result;
        }

        /// <summary>
        /// This overload differs from the one above only by passing userId ahead of the tenant to
        /// the HTTP service.
        /// </summary>
        public async Task<KeywordSearchResult> AuthoredSearch(int userId, TakeOptions options, string contentType, SortFiltersMapOption sortFilter, CancellationToken ct)
        {
            var result = await _service.AuthoredSearch(userId, Tenant.Current, options, contentType, sortFilter, ct);

            return result;
        }
    }
}
