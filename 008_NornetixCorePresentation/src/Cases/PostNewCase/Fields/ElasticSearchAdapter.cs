/*
 * Adapts the search service for a search field. StartSearch returns a collection that fetches
 * pages of 20 hits for the fixed list of types. GetItemFrom turns a chosen hit into an item
 * through the given converter, and Undefined is the empty value the field compares against.
 */
using System;
using System.Threading;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    /// <summary>
    /// Searches the server for hits of the given types, page by page, and maps each hit to an item.
    /// </summary>
    public class ElasticSearchAdapter<T> : IElasticSearchAdapter<T>
    {
        private readonly ISearchService searchService;
        private readonly string[] searchTypes;
        private readonly Func<SearchHit, T> convert;

        public ElasticSearchAdapter(T undefined, ISearchService searchService, string[] searchTypes, Func<SearchHit, T> convert)
        {
            this.Undefined = undefined;
            this.searchService = searchService;
            this.searchTypes = searchTypes;
            this.convert = convert;
        }

        public T Undefined { get; }

        public T GetItemFrom(SearchHit hit) => this.convert(hit);

        /// <summary>
        /// Each call builds a new collection for the query, so a new query starts from the first
        /// page instead of going on from the last one.
        /// </summary>
        public IInfiniteCollectionEx<SearchHit> StartSearch(string query, CancellationToken token)
            => new InfiniteCollectionEx<SearchHit>(
                async (options, ct) => await this.searchService.Search(query, options, this.searchTypes, ct),
                new PagedCollectionEngine<SearchHit>(20));
    }
}
