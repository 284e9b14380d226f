using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.BusinessLogic.Search
{
    /// <summary>
    /// Tenant-free wrapper over the HTTP search.
    /// </summary>
    public interface ISearchService
    {
        /// <summary>
        /// Performs a basic-mode search by query.
        /// </summary>
        /// <param name="query">Search query string.</param>
        /// <param name="options">Pagination parameters.</param>
        /// <param name="searchHitTypes">List of hit types to search.</param>
        Task<SearchResult> Search(string query, TakeOptions options, string[] searchHitTypes);

        /// <summary>
        /// Performs a basic-mode search by query.
        /// </summary>
        /// <param name="query">Search query string.</param>
        /// <param name="options">Pagination parameters.</param>
        /// <param name="searchHitTypes">List of hit types to search.</param>
        /// <param name="ct">A token for cancellation of this operation.</param>
        Task<SearchResult> Search(string query, TakeOptions options, string[] searchHitTypes, CancellationToken ct);

        /// <summary>
        /// Performs a search by query and filters.
        /// </summary>
        /// <param name="options">Pagination parameters.</param>
        /// <param name="searchValue">Search query string.</param>
        /// <param name="customFilter">Dictionaries of custom filters.</param>
        /// <param name="contentType">Dictionaries of content type filters.</param>
        /// <param name="sortFilter">SortFilter.</param>
        /// <param name="ct">A token for cancellation of this operation.</param>
        Task<KeywordSearchResult> KeywordSearch(TakeOptions options, string searchValue,
            Dictionary<string, List<string>>? customFilter, string? contentType,
            SortFiltersMapOption sortFilter, CancellationToken ct);

        /// <summary>
        /// Performs a search by filters for Authored content.
        /// </summary>
        /// <param name="options">Pagination parameters.</param>
        /// <param name="contentType">Dictionaries of content type filters.</param>
        /// <param name="sortFilter">SortFilter.</param>
        /// <param name="ct">A token for cancellation of this operation.</param>
        Task<KeywordSearchResult> AuthoredSearch(TakeOptions options, string contentType,
            SortFiltersMapOption sortFilter, CancellationToken ct);

        /// <summary>
        /// Performs a search by filters for Authored content for some user.
        /// </summary>
        /// <param name="userId">UserId</param>
        /// <param name="options">Pagination parameters.</param>
        /// <param name="contentType">Dictionaries of content type filters.</param>
        /// <param name="sortFilter">SortFilter.</param>
        /// <param name="ct">A token for cancellation of this operation.</param>
        Task<KeywordSearchResult> AuthoredSearch(int userId, TakeOptions options, string contentType,
            SortFiltersMapOption sortFilter, CancellationToken ct);
    }
}
