/*
 * Lists the publications authored by the signed-in user as a paged search result, with podcast
 * playback and a privacy selector for the publications tab. The collection's page loader calls
 * ISearchService.AuthoredSearch with the content filter and sort order held in SearchParameters.
 * The first page after a new search also fills those parameters from the returned results and
 * raises SearchResultIsLoaded. Assigning Data builds the privacy selector, wires its change
 * handler to the users API and resets SearchParameters, so Data must be set before any page loads.
 * NewSearch resets the first-page state and reloads, and OnStart starts the first load.
 */
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Media;
using Nornetix.Core.Presentation.Podcasts;
using Nornetix.Core.Presentation.Search.KeywordSearch.Helpers;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Sorting;
using Nornetix.CrossCutting.Extensions;
using ContentFilter = Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters.ContentFilter;
using GalaSoft.MvvmLight.Command;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class PublicationsViewModel : ReactiveViewModel
    {
        private readonly ISearchService searchService;
        private readonly INavigationService navigation;
        private readonly IApiService api;
        /// <summary>
        /// True until the next page load finishes its first-result handling; set again by
        /// ExecuteNewSearch so the following load re-derives filters and sort.
        /// </summary>
        private bool isNewKeywordSearch;
        private bool sortSet;
        private bool contentFilterSet;
        private PodcastPlaybacks podcastPlaybacks;
        private UserInfo data;
        /// <summary>
        /// Lets the privacy subscription ignore the first value it receives, which mirrors the
        /// stored setting.
        /// </summary>
        private bool isPrivacyLevelInit;
        private bool isBusy;

        //----------------------------------------------------------------------------
        //  Commands
        //----------------------------------------------------------------------------

        public ICommand NewSearch { get; }
        public ICommand ShowSearchItem { get; }
        public ICommand ShowEventCommand { get; }

        //----------------------------------------------------------------------------
        //  View properties
        //----------------------------------------------------------------------------

        public IAsyncOperation LoadMore => Collection.LoadMore;
        public IAsyncOperation Refresh => Collection.Refresh;
        /// <summary>
        /// Computed on every read from the LoadMore operation's state; true only while a further
        /// page is being fetched.
        /// </summary>
        public bool IsLoadMoreMode => Collection.LoadMore.State == AsyncOperationState.Running;
        public bool IsLoaded { get; private set; }
        
        public PodcastPlaybacks PodcastPlaybacks => podcastPlaybacks;
        public KeywordSearchParameters SearchParameters { get; private set; }

        public InfiniteCollectionEx<KeywordSearchHit> Collection { get; }
        public bool SearchResultIsLoaded { get; private set; }

        public SelectFieldViewModel<AdapterToLocalizable<UserProfilePrivacyLevel>> PrivacyLevel { get; set; }
        public bool IsBusy
        {
            get => isBusy;
            set => SetAndRaiseIfChanged(ref isBusy, value);
        }
        
        public UserInfo Data
        {
            get => data;
            set
            {
                // Rebuilt on every Data assignment with every UserProfilePrivacyLevel value;
                // Private is also the undefined entry, picked when the stored number matches no
                // member.
                PrivacyLevel = new SelectFieldViewModel<AdapterToLocalizable<UserProfilePrivacyLevel>>
                {
                    DataSource = LocalizableSource<AdapterToLocalizable<UserProfilePrivacyLevel>>
                        .CreateWith(undefined: new AdapterToLocalizable<UserProfilePrivacyLevel>(UserProfilePrivacyLevel.Private, _ => UserProfilePrivacyLevel.Private.GetDescription()),
                                    defined : Enum.GetValues(typeof(UserProfilePrivacyLevel))
                                              .Cast<UserProfilePrivacyLevel>()
                                              .Select(s => new AdapterToLocalizable<UserProfilePrivacyLevel>(s, l => l.GetDescription()))
                                              .ToList()
                        ).InScopeOf(Subscriptions)
                };
                
                // Reads the publications-tab setting, not the comments one; a number outside the
                // enum still casts and falls back to the undefined Private entry.
                var level = (UserProfilePrivacyLevel)value.UserProfileInfo.ProfileTabsPrivacySetting.PublicationsTabSetting;
                PrivacyLevel.Init(initialValue: PrivacyLevel.DataSource.FirstOrUndefined(x => x.InitialValue.Equals(level)));
                PrivacyLevel.Value.Subscribe(b =>
                {
                    if(!isPrivacyLevelInit)
                    {
                        isPrivacyLevelInit = true;
                        return;
                    }
                    // Busy is cleared in Finally on the UI scheduler whether the update succeeds
                    // or fails, and errors go to ExceptionHandler.
                    IsBusy = true;
                    UpdatePublicationsPrivacyLevelAsync()
                        .ToObservable()
                        .ObserveOn(Schedulers.UI)
                        .Finally(() =>
                        {
                            IsBusy = false;
                        }).Subscribe(_ => { }, e => ExceptionHandler.Handle(e));

                }).InScopeOf(Subscriptions);

                // Starts with an empty keyword and default filter and sort objects; the first load
                // after a new search fills their choices from the results.
                SearchParameters = new KeywordSearchParameters(
                    string.Empty,
                    null,
                    new ContentFilter(),
                    new SortParameters()
                );

                SetAndRaiseIfChanged(ref data, value);
            }
        }

        //----------------------------------------------------------------------------
        //  ViewModel
        //----------------------------------------------------------------------------

        public PublicationsViewModel(ISearchService searchService, INavigationService navigation, IPodcastPlaybackContext context, IMediaPlayer mediaPlayer, IApiService api) : base()
        {
            this.searchService = searchService;
            this.navigation = navigation;
            this.api = api;
            isNewKeywordSearch = true;
            contentFilterSet = false;
            sortSet = false;
            isPrivacyLevelInit = false;
            NewSearch = new RelayCommand(ExecuteNewSearch, false);
            ShowSearchItem = new RelayCommand<KeywordSearchHit>(ExecuteShowSearchItem, false);
            // Opens the tapped event by building an ObjectLink from its Id and ShortName.
            ShowEventCommand = new RelayCommand<EventListItem>(item => navigation.ShowEvent(new ObjectLink(item.Id, item.ShortName)), true);

            // Pages of 8; a load reads SearchParameters, which is still null until Data is set.
            Collection = InfiniteCollection.PagedEx(
                async (options, ct) =>  await LoadSearchResult(options, ct),
                chunkSize: 8);

            // Ties playback to the list: each item is matched by its podcast hit's id, and items
            // without a podcast hit yield null.
            podcastPlaybacks = new PodcastPlaybacks(Lifecyle, mediaPlayer, context);
            podcastPlaybacks.WatchCollection(Collection.Items, item => item.PodcasHit?.Id);
        }

        private async Task UpdatePublicationsPrivacyLevelAsync()
        {
            await api.Users.UpdatePublicationsPrivacyLevel((int)PrivacyLevel.CurrentValue.InitialValue, CancellationToken.None);
        }
        /// <summary>
        /// Resets the first-page state and the loaded flag before Reload, so the reloaded first
        /// page re-populates the filter and sort parameters.
        /// </summary>
        private void ExecuteNewSearch()
        {
            contentFilterSet = false;
            sortSet = false;
            isNewKeywordSearch = true;
            SearchResultIsLoaded = false;

            Collection.Reload();
        }

        private void ExecuteShowSearchItem(KeywordSearchHit searchHit)
        {
            // Delegates to NavigationHelper with this view model's navigation service.
            NavigationHelper.ShowSearchItem(searchHit, navigation);
        }

        private async Task<TakeResult<KeywordSearchHit>> LoadSearchResult(TakeOptions options, CancellationToken ct)
        {
            // Filter and sort are read from SearchParameters on each page request, so changes to
            // them apply to the next page fetched.
            var contentFilter = SearchParameters.GetContentFilter();
            var sortOption = SearchParameters.GetSortOption();

            var keywordSearchResult = await searchService.AuthoredSearch(options, contentFilter, sortOption, ct);
            var searchHits = keywordSearchResult.SearchHits;

            // Only the first page after a new search updates the filter and sort parameters from
            // the results map; later pages reuse them. OnPropertyChanged is raised by hand because
            // the property has a plain private auto setter.
            if (isNewKeywordSearch)
            {
                isNewKeywordSearch = false;
                SearchParameters.SetContentFilterParameters(keywordSearchResult.ResultsMap);
                SearchParameters.SetSortParameters(keywordSearchResult);
                SearchResultIsLoaded = true;
                OnPropertyChanged(nameof(SearchResultIsLoaded)); 
            }

            // Copies Total, Skip and Take as they come back and puts the hits into a new list
            // after passing them through SelfOrEmpty.
            return new KeywordSearchHits()
            {
                Total = searchHits.Total,
                Skip = searchHits.Skip,
                Take = searchHits.Take,
                Items = searchHits.Items.SelfOrEmpty().Select(x => x).ToList()
            };
        }

        /// <summary>
        /// Starts the first page load when the view model starts; that load reads SearchParameters,
        /// which only the Data setter creates.
        /// </summary>
        protected override void OnStart()
        {
            Collection.TriggerLoadingIfNeeded();
        }
    }
}
