/*
 * Runs an authored-content search through the service overload that takes no user id, passing
 * paging options plus the content filter and sort option from the search parameters.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies;

public class CurrentUserAuthoredSearchStrategy : ISearchStrategy
{
    private readonly ISearchService searchService;

    public CurrentUserAuthoredSearchStrategy(ISearchService searchService)
    {
        this.searchService = searchService;
    }

    public async Task<KeywordSearchResult> GetResults(KeywordSearchParameters parameters, TakeOptions options, CancellationToken ct)
    {
        // Both values are read before the awaited call, so later changes to the parameters do not
        // affect this request.
        var contentType = parameters.GetContentFilter();
        var sortOption = parameters.GetSortOption();
        return await searchService.AuthoredSearch(options, contentType, sortOption, ct);
    }
}
