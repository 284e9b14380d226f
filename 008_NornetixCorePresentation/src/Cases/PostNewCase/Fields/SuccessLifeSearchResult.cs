using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class SuccessLifeSearchResult<T> : LifeSearchResult, ISuccessSearchResult
    {
        public T Items { get; set; }
    }

    /// <summary>
    /// Non-generic success result whose items are elastic SearchHits.
    /// </summary>
    public class SuccessLifeSearchResult : SuccessLifeSearchResult<IInfiniteCollectionEx<SearchHit>>,
        ISuccessSearchResult
    {
    }   
}
