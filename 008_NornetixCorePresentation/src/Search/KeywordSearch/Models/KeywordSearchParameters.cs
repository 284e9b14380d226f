/*
 * Bundles the search query with three parameter objects (custom filter, content filter and
 * sorting) and forwards each get or set call to the matching object. The object references are
 * fixed at construction, so all changes happen inside those objects, and only the query can be
 * replaced. The panel fills the content map and sort data from its first result page.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models
{
    public class KeywordSearchParameters
    {
        public string? SearchQuery { get; private set; }
        public Filters.ContentFilter ContentFilterParameters { get; }
        public Sorting.SortParameters SortParameters { get; }
        public bool WithSortFilter { get; }
        public Models.Filters.CustomFilter CustomFilterParameters { get; }

        public KeywordSearchParameters(string? searchQuery, Models.Filters.CustomFilter customFilter, Models.Filters.ContentFilter contentFilter,
                                       Models.Sorting.SortParameters sortParameters)
        {
            SearchQuery = searchQuery;
            CustomFilterParameters = customFilter;
            ContentFilterParameters = contentFilter;
            SortParameters = sortParameters;
        }

        /// <summary>
        /// Receives the ResultsMap of the first page after a new search, through the panel.
        /// </summary>
        public void SetContentFilterParameters(Dictionary<int, long> contentMap)
            => ContentFilterParameters.Set(contentMap);

        public string? GetContentFilter() =>
            ContentFilterParameters.Get();

        /// <summary>
        /// Takes the whole search result, which SortParameters uses to set its sort options.
        /// </summary>
        public void SetSortParameters(KeywordSearchResult searchResult)
            => SortParameters.Set(searchResult);

        public SortFiltersMapOption GetSortOption()
            => SortParameters.Get();

        /// <summary>
        /// Returns the custom filter as lists of values keyed by string.
        /// </summary>
        public Dictionary<string, List<string>> GetCustomFilter() =>
            CustomFilterParameters.Get();

        /// <summary>
        /// Replacing the query leaves the filter and sort state unchanged.
        /// </summary>
        public void SetSearchQuery(string? searchQuery)
        {
            SearchQuery = searchQuery;
        }

        public void UseSortFilter(bool withSort)
        {
            SortParameters.UseSort(withSort);
        }
    }
}
