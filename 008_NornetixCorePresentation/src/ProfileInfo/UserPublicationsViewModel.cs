/*
 * Lists the publications authored by one user through a keyword search panel. Initialize stores
 * the user id in the AuthoredSearchStrategy that the panel searches with, and OnStart asks the
 * panel's collection to load, so Initialize must come first for the search to target that user.
 */
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Sorting;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.Core.Presentation.Media;

namespace Nornetix.Core.Presentation.ProfileInfo;

public class UserPublicationsViewModel : ReactiveViewModel, IHasInitializer<ObjectLink>
{
    private readonly AuthoredSearchStrategy searchStrategy;

    public UserPublicationsViewModel(ISearchService searchService,
        INavigationService navigation,
        IPodcastPlaybackContext context,
        IMediaPlayer mediaPlayer)
    {
        // The strategy is kept in a field as it is handed over, so Initialize can change the user
        // id on the same instance the panel uses; the search starts with an empty keyword, no
        // custom filter, and default content filter and sorting.
        SearchPanel = new KeywordSearchPanelViewModel(navigation, context, mediaPlayer, searchStrategy = new AuthoredSearchStrategy(searchService))
        {
            SearchParameters = new KeywordSearchParameters(string.Empty, customFilter: null, new Search.KeywordSearch.Models.Filters.ContentFilter(), new SortParameters())
        };
    }

    public KeywordSearchPanelViewModel SearchPanel { get; }

    protected override void OnStart()
    {
        SearchPanel.Collection.TriggerLoadingIfNeeded();
    }

    public void Initialize(ObjectLink parameters)
    {
        // The same IntFromString conversion with 0 as its second argument is used for the chart
        // ids on the profile screen.
        searchStrategy.UserId = new IntFromString(parameters.Id, 0).Int;
    }

    public void Initialize(object parameters) => Initialize((ObjectLink) parameters);
}
