/*
 * Rebuilds a search result of the same kind as an earlier successful one, keeping its Query but
 * replacing its items with a supplied list of hits. The kind of the earlier result decides the
 * type each hit is cast to: keyword hits, search hits or T. Each read of Value builds a new
 * result, and any other input, including null, yields an EmptyLifeSearchResult.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class PredefinedLifeSearchResult<T> : IScalar<LifeSearchResult>
    {
        private readonly ISuccessSearchResult lastResult;
        /// <summary>
        /// Hits are stored as given; they are enumerated and cast only when Value is read.
        /// </summary>
        private readonly IEnumerable<object> hits;

        public PredefinedLifeSearchResult(
            ISuccessSearchResult lastResult,
            IEnumerable<object> hits)
        {
            this.lastResult = lastResult;
            this.hits = hits;
        }
        
        public LifeSearchResult Value
        {
            get
            {
                switch (this.lastResult)
                {
                    case SuccessKeywordSearchResult result:
                        // Cast throws InvalidCastException if any hit is not a KeywordSearchHit,
                        // and ToArray takes a snapshot of the hits at this read.
                        return new SuccessKeywordSearchResult
                        {
                            Query = result.Query,
                            Items = new PredefinedInfiniteCollectionEx<KeywordSearchHit>(this.hits
                                .Cast<KeywordSearchHit>()
                                .ToArray()),
                        };
                    case SuccessLifeSearchResult result:
                        return new SuccessLifeSearchResult
                        {
                            Query = result.Query,
                            Items = new PredefinedInfiniteCollectionEx<SearchHit>(this.hits
                                .Cast<SearchHit>()
                                .ToArray()),
                        };
                    // Matches only results whose Items type is exactly IEnumerable<T> for this
                    // class's T, because generic classes are not covariant.
                    case SuccessLifeSearchResult<IEnumerable<T>> result:
                        return new SuccessLifeSearchResult<IEnumerable<T>>
                        {
                            Query = result.Query,
                            Items = this.hits
                                .Cast<T>()
                                .ToArray()
                        };
                    // Covers a null earlier result and any result type not listed above.
                    default:
                        return new EmptyLifeSearchResult();
                }
            }
        }
    }
}
