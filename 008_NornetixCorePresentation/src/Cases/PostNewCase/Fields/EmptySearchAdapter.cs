/*
 * Search adapter that finds nothing: every search yields an empty infinite collection, and every
 * hit maps to Undefined.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class EmptySearchAdapter<T> : IElasticSearchAdapter<T>
    {
        public T Undefined { get; }

        public T GetItemFrom(SearchHit hit) 
            => this.Undefined;

        /// <summary>
        /// Query and token are ignored; each page request returns a fresh empty TakeResult, and 20
        /// is the page size given to the engine.
        /// </summary>
        public IInfiniteCollectionEx<SearchHit> StartSearch(string query, CancellationToken token)
            => new InfiniteCollectionEx<SearchHit>(
                (_, _) => Task.FromResult(new TakeResult<SearchHit>()),
                new PagedCollectionEngine<SearchHit>(20));
    }
}
