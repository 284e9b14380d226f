/*
 * A life-search field over localizable search hits whose adapter queries the given search service.
 */
using Nornetix.Core.BusinessLogic.Search;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <inheritdoc />
public class ElasticLifeSearchFieldViewModel : LifeSearchFieldViewModel<LocalizableSearchHitViewModel>
{
    /// <inheritdoc />
    public ElasticLifeSearchFieldViewModel(ISearchService searchService, params string[] searchTypes)
        : base(adapter => adapter.Undefined)
    {
        // The adapter is restricted to the search types passed in.
        Adapter = new DefaultElasticSearchAdapter(searchService, searchTypes);
    }
}
