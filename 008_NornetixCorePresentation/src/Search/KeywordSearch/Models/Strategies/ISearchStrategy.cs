/*
 * One way of running a keyword search. It takes search parameters, take options and a cancellation
 * token, and returns the results asynchronously.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies
{
    public interface ISearchStrategy
    {
        Task<KeywordSearchResult> GetResults(KeywordSearchParameters parameters, TakeOptions options, CancellationToken ct);
    }
}
