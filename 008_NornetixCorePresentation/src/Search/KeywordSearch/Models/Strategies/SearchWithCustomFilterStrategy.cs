/*
 * Runs a keyword search for the parameters' query text, adding their custom filter alongside the
 * content-type filter and sort option, and returns the service's result unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies;

public class SearchWithCustomFilterStrategy : ISearchStrategy
{
    private readonly ISearchService searchService;

    public SearchWithCustomFilterStrategy(ISearchService searchService)
    {
        this.searchService = searchService;
    }

    public async Task<KeywordSearchResult> GetResults(KeywordSearchParameters parameters, TakeOptions options, CancellationToken ct)
    {
        var contentType = parameters.GetContentFilter();
        var sortOption = parameters.GetSortOption();
        // All three filter values are read from the parameters object at call time, before the
        // awaited search.
        var customFilter = parameters.GetCustomFilter();

        return await this.searchService.KeywordSearch(options, parameters.SearchQuery, customFilter, contentType, sortOption, ct);
    }
}
