using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    /// <summary>
    /// Success result whose items are keyword hits.
    /// </summary>
    public class SuccessKeywordSearchResult : SuccessLifeSearchResult<IInfiniteCollectionEx<KeywordSearchHit>>, ISuccessSearchResult
    {
    }
}
