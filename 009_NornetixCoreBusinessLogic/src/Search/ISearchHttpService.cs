using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.BusinessLogic.Search
{
    /// <summary>
    /// HTTP search; each call takes the tenant explicitly.
    /// </summary>
    public interface ISearchHttpService
    {
        /// <summary>
        /// Performs a basic-mode search by query.
        /// </summary>
        /// <param name="tenant">Current tenant.</param>
        /// <param name="query">Search query string.</param>
        /// <param name="options">Take Options</param>
        /// <param name="searchHitTypes">List of hit types to search.</param>
        /// <param name="ct">Token for cancellation the operation.</param>
        Task<SearchResult> Search(Tenant tenant, string query, TakeOptions options, string[] searchHitTypes, CancellationToken ct);

        /// <summary>
        /// Performs a search by query and filters.
        /// </summary>
        /// <param name="tenant">Current tenant.</param>
        /// <param name="searchValue">Search query string.</param>
        /// <param name="options">Take Options</param>
        /// <param name="customFilter">Dictionaries of custom filters.</param>
        /// <param name="contentType">Dictionaries of content type filters.</param>
        /// <param name="sortFilter">SortFilter.</param>
        /// <param name="ct">Token for cancellation the operation.</param>
        Task<KeywordSearchResult> KeywordSearch(Tenant tenant, TakeOptions options, string searchValue,
            Dictionary<string, List<string>>? customFilter, string? contentType,
            SortFiltersMapOption sortFilter, CancellationToken ct);

        /// <summary>
        /// Performs a search by filters for Authored content.
        /// </summary>
        /// <param name="tenant">Current tenant.</param>
        /// <param name="options">Take Options</param>
        /// <param name="contentType">Dictionaries of content type filters.</param>
        /// <param name="sortFilter">SortFilter.</param>
        /// <param name="ct">Token for cancellation the operation.</param>
        Task<KeywordSearchResult> AuthoredSearch(Tenant tenant, TakeOptions options, string contentType,
            SortFiltersMapOption sortFilter, CancellationToken ct);

        /// <summary>
        /// Performs a search by filters for Authored content for some user.
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <param name="tenant">Current tenant.</param>
        /// <param name="options">Take Options</param>
        /// <param name="contentType">Dictionaries of content type filters.</param>
        /// <param name="sortFilter">SortFilter.</param>
        /// <param name="ct">Token for cancellation the operation.</param>
        Task<KeywordSearchResult> AuthoredSearch(int userId, Tenant tenant, TakeOptions options, string contentType,
            SortFiltersMapOption sortFilter, CancellationToken ct);
    }
}
