/*
 * Runs an authored-content search for the user held in UserId, passing the content filter and sort
 * option taken from the search parameters. UserId must be set before GetResults is called. When it
 * is null, GetResults throws RalvatiaException and never calls the service.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.CrossCutting.Exceptions;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies;

public class AuthoredSearchStrategy : ISearchStrategy
{
    private readonly ISearchService searchService;

    public AuthoredSearchStrategy(ISearchService searchService)
    {
        this.searchService = searchService;
    }

    public int? UserId { get; set; }

    public async Task<KeywordSearchResult> GetResults(KeywordSearchParameters parameters, TakeOptions options, CancellationToken ct)
    {
        if(UserId != null)
        {
            var contentType = parameters.GetContentFilter();
            var sortOption = parameters.GetSortOption();
            return await searchService.AuthoredSearch(UserId.Value, options, contentType, sortOption, ct);
        }
        else
        {
            throw new RalvatiaException("User id is required to perform that kind of search.");
        }
    }
}
