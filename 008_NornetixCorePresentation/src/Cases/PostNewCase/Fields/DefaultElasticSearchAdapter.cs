/*
 * Elastic search adapter preset for LocalizableSearchHitViewModel items: it hands the base the
 * Undefined sentinel, the search service, the requested search types and a factory that wraps each
 * hit in a view model.
 */
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Searching;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields
{
    public class DefaultElasticSearchAdapter : ElasticSearchAdapter<LocalizableSearchHitViewModel>
    {
        public DefaultElasticSearchAdapter(
            ISearchService searchService,
            params string[] searchTypes)
            : base(
                LocalizableSearchHitViewModel.Undefined,
                searchService,
                searchTypes,
                hit => new LocalizableSearchHitViewModel(hit))
        {
        }
    }
}
