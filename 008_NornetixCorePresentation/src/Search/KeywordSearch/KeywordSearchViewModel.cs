/*
 * Screen-level view model for keyword search. The constructor builds a KeywordSearchPanelViewModel
 * that searches through a custom-filter strategy. Initialize gives that panel fresh search
 * parameters for the query, with empty filters and default sorting, and then builds the filter
 * tree from the same CustomFilter object. OnStart starts the panel, whose first load reads those
 * parameters, so Initialize has to run before the screen starts.
 */
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies;

namespace Nornetix.Core.Presentation.Search.KeywordSearch;

public class KeywordSearchViewModel : ViewModel,
                                      IHasInitializer<KeywordSearchViewModel.Params>,
                                      ITrackable, ITitleProvider
{
    /// <summary>
    /// Stays null until Initialize runs.
    /// </summary>
    public CustomFilterModel CustomFilterModel { get; private set; }
    public string Title => "Keyword Search";
    public class Params
    {
        public string? SearchQuery { get; set; }
    }

    public KeywordSearchPanelViewModel SearchPanel { get; }

    public KeywordSearchViewModel(ISearchService searchService, INavigationService navigation,
                                  IMediaPlayer mediaPlayer, IPodcastPlaybackContext context)
    {
        SearchPanel = new KeywordSearchPanelViewModel(navigation, context, mediaPlayer,
                                                      new SearchWithCustomFilterStrategy(searchService));
    }

    public void Initialize(Params parameters)
    {
        SearchPanel.SearchParameters =
            new KeywordSearchParameters(parameters.SearchQuery, new Models.Filters.CustomFilter(),
                                        new Models.Filters.ContentFilter(), new Models.Sorting.SortParameters());

        // Reads the CustomFilter just stored in the panel's parameters, so this must follow the
        // assignment above.
        CustomFilterModel = new CustomFilterModel(SearchPanel.SearchParameters.CustomFilterParameters);
    }

    /// <summary>
    /// A null argument fails at parameters.SearchQuery, and any non-Params object throws
    /// InvalidCastException here.
    /// </summary>
    public void Initialize(object parameters)
        => Initialize((Params)parameters);

    protected override void OnStart()
    {
        SearchPanel.Start();
    }

    public Screen GetScreenInfo() =>
        new Screen { Name = Title };
}
