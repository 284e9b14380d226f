/*
 * Shows keyword search results as a paged infinite collection that loads eight hits per chunk
 * through the injected ISearchStrategy, using the current SearchParameters. The isNewKeywordSearch
 * flag marks the first page after construction or NewSearch. That page's result is also written
 * back into SearchParameters as content-filter data and sort options, and it sets
 * SearchResultIsLoaded. Podcast playback state follows the collection's items by podcast hit id.
 * SearchParameters is assigned after construction and must be set before OnStart triggers the
 * first load.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Search.KeywordSearch.Helpers;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies;
using Nornetix.CrossCutting.Extensions;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models;

public class KeywordSearchPanelViewModel : ViewModel
{
    private readonly INavigationService navigation;
    private readonly ISearchStrategy searchStrategy;
    /// <summary>
    /// True until the first page after construction or NewSearch has been loaded.
    /// </summary>
    private bool isNewKeywordSearch;
    private PodcastPlaybacks? podcastPlaybacks;

    public ICommand NewSearch { get; }
    public ICommand ShowSearchItem { get; }
    public ICommand ShowEventCommand { get; }
    public IAsyncOperation LoadMore => Collection.LoadMore;
    public IAsyncOperation Refresh => Collection.Refresh;
    public bool IsLoadMoreMode => LoadMore.State == AsyncOperationState.Running;
    public bool IsLoaded { get; private set; }
    public PodcastPlaybacks PodcastPlaybacks => podcastPlaybacks!;
    public KeywordSearchParameters SearchParameters { get; set; }
    public SortButtonViewModel SortButton { get; }

    public KeywordSearchPanelViewModel(INavigationService navigation, IPodcastPlaybackContext context,
                                       IMediaPlayer mediaPlayer, ISearchStrategy searchStrategy)
    {
        this.navigation = navigation;
        this.searchStrategy = searchStrategy;
        isNewKeywordSearch = true;
        NewSearch = new RelayCommand(ExecuteNewSearch);
        ShowSearchItem = new RelayCommand<KeywordSearchHit>(ExecuteShowSearchItem);
        // Passing true keeps this closure strongly referenced; MvvmLight otherwise holds command
        // actions weakly, and a lambda like this could be collected.
        ShowEventCommand = new RelayCommand<EventListItem>(item => navigation.ShowEvent(new ObjectLink(item.Id, item.ShortName)), true);

        Collection = InfiniteCollection.PagedEx(
            async (options, ct) => await LoadSearchResult(options, ct),
            chunkSize: 8);

        podcastPlaybacks = new PodcastPlaybacks(Lifecyle, mediaPlayer, context);
        // Items are matched to playback state by podcast hit id; hits without a podcast yield
        // null.
        podcastPlaybacks.WatchCollection(Collection.Items, item => item.PodcasHit?.Id);

        // Passed as a lambda so the button reads SearchParameters when it is used, not the null it
        // holds at construction.
        SortButton = new SortButtonViewModel(() => SearchParameters);
    }

    private void ExecuteNewSearch()
    {
        // Both flags are reset before Reload, so the reloaded first page again refreshes filter
        // data and sort options.
        isNewKeywordSearch = true;
        SearchResultIsLoaded = false;
        Collection.Reload();
    }
    private void ExecuteShowSearchItem(KeywordSearchHit searchHit)
        => NavigationHelper.ShowSearchItem(searchHit, navigation);

    public InfiniteCollectionEx<KeywordSearchHit> Collection { get; }
    public bool SearchResultIsLoaded { get; private set; }
    private async Task<TakeResult<KeywordSearchHit>> LoadSearchResult(TakeOptions options, CancellationToken ct)
    {
         var result = await searchStrategy.GetResults(SearchParameters, options, ct);

         var keywordSearchResult = result.SearchHits;

        // Only the first page writes the content map and sort data; later pages leave them as the
        // first page set them.
        if (isNewKeywordSearch)
        {
            isNewKeywordSearch = false;
            SearchParameters.SetContentFilterParameters(result.ResultsMap);
            SearchParameters.SetSortParameters(result);
            SearchResultIsLoaded = true;
            OnPropertyChanged(nameof(SearchResultIsLoaded));
        }

        // Repackages the page: Total, Skip and Take are copied, and a null Items becomes an empty
        // list. For example, the second chunk might have Skip 8, Take 8 and Total 20.
        var keywordSearchHits = new KeywordSearchHits()
        {
            Total = keywordSearchResult.Total,
            Skip = keywordSearchResult.Skip,
            Take = keywordSearchResult.Take,
            Items = keywordSearchResult.Items.SelfOrEmpty().Select(x => x).ToList()
        };

        return keywordSearchHits;
    }

    protected override void OnStart()
    {
        // Loads only if the collection reports it still needs data, so a restart does not reload
        // pages already present.
        Collection.TriggerLoadingIfNeeded();
    }
}
