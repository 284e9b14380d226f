/*
 * Flattens a successful search result into a sequence of plain objects, the counterpart of
 * PredefinedLifeSearchResult, which casts such objects back to typed hits. The concrete result
 * type decides where the items come from, and any other input, including null, enumerates as
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class SearchHits<T> : IEnumerable<object>
    {
        private readonly ISuccessSearchResult successSearchResult;

        public SearchHits(ISuccessSearchResult successSearchResult)
        {
            this.successSearchResult = successSearchResult;
        }
        
        /// <summary>
        /// Each call copies the current items into a new list, so later changes to the result do
        /// not affect an enumeration already under way.
        /// </summary>
        public IEnumerator<object> GetEnumerator()
        {
            switch (this.successSearchResult)
            {
                case SuccessKeywordSearchResult result:
                    return result.Items.Items.ToList().GetEnumerator();
                
                case SuccessLifeSearchResult result:
                    return result.Items.Items.ToList().GetEnumerator();
                
                case SuccessLifeSearchResult<IEnumerable<T>> result:
                    return result.Items.Cast<object>().ToList().GetEnumerator();
                
                default:
                    return Enumerable.Empty<object>().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
            => this.GetEnumerator();
    }
}
