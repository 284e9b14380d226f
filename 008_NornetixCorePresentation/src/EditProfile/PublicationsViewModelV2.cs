/*
 * Shows the signed-in user's authored publications through a KeywordSearchPanelViewModel and lets
 * the user set who can see the publications tab. The constructor gives the panel a
 * CurrentUserAuthoredSearchStrategy over ISearchService along with starting search parameters, so
 * the panel can load without Data. Assigning Data builds the privacy selector from the stored
 * publications-tab setting and sends each later selection to the users API while IsBusy is true.
 * OnStart asks the panel's collection to load its first page.
 */
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Search;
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
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Sorting;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models.Strategies;
using Nornetix.CrossCutting.Extensions;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class PublicationsViewModelV2 : ReactiveViewModel
    {
        private readonly IApiService api;
        private UserInfo data;
        /// <summary>
        /// Marks that the first value from the privacy subscription has been seen; that value
        /// mirrors the stored setting and is not sent back.
        /// </summary>
        private bool isPrivacyLevelInit;
        private bool isBusy;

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
                // A new selector is made on each assignment with every UserProfilePrivacyLevel
                // value; Private also serves as the undefined fallback.
                PrivacyLevel = new SelectFieldViewModel<AdapterToLocalizable<UserProfilePrivacyLevel>>
                {
                    DataSource = LocalizableSource<AdapterToLocalizable<UserProfilePrivacyLevel>>
                        .CreateWith(undefined: new AdapterToLocalizable<UserProfilePrivacyLevel>(UserProfilePrivacyLevel.Private, _ => UserProfilePrivacyLevel.Private.GetDescription()),
                                    defined: Enum.GetValues(typeof(UserProfilePrivacyLevel))
                                              .Cast<UserProfilePrivacyLevel>()
                                              .Select(s => new AdapterToLocalizable<UserProfilePrivacyLevel>(s, l => l.GetDescription()))
                                              .ToList()
                        ).InScopeOf(Subscriptions)
                };

                // A stored number that no enum member has still casts, finds no match, and leaves
                // the selector on the undefined Private entry.
                var level = (UserProfilePrivacyLevel)value.UserProfileInfo.ProfileTabsPrivacySetting.PublicationsTabSetting;
                PrivacyLevel.Init(initialValue: PrivacyLevel.DataSource.FirstOrUndefined(x => x.InitialValue.Equals(level)));
                PrivacyLevel.Value.Subscribe(b =>
                {
                    if (!isPrivacyLevelInit)
                    {
                        isPrivacyLevelInit = true;
                        return;
                    }
                    // The flag is raised before the request and cleared in Finally on the UI
                    // scheduler, so it returns to false on success and on error; errors go to
                    // ExceptionHandler.
                    IsBusy = true;
                    UpdatePublicationsPrivacyLevelAsync()
                        .ToObservable()
                        .ObserveOn(Schedulers.UI)
                        .Finally(() =>
                        {
                            IsBusy = false;
                        }).Subscribe(_ => { }, e => ExceptionHandler.Handle(e));

                }).InScopeOf(Subscriptions);


                // The field is stored last, after PrivacyLevel is wired, so code reacting to the
                // Data change finds the selector ready.
                SetAndRaiseIfChanged(ref data, value);
            }
        }

        //----------------------------------------------------------------------------
        //  View properties
        //----------------------------------------------------------------------------
        public KeywordSearchPanelViewModel SearchPanel { get; }

        public PublicationsViewModelV2(ISearchService searchService, INavigationService navigation, IPodcastPlaybackContext context, IMediaPlayer mediaPlayer, IApiService api) : base()
        {
            this.api = api;
            isPrivacyLevelInit = false;
            // Search starts from an empty keyword with default filter and sort objects; the
            // authored-search strategy decides which results come back.
            SearchPanel = new KeywordSearchPanelViewModel(navigation, context, mediaPlayer, new CurrentUserAuthoredSearchStrategy(searchService))
            {
                SearchParameters = new KeywordSearchParameters(
                    string.Empty,
                    null,
                    new ContentFilter(),
                    new SortParameters()
                )
            };
        }

        //----------------------------------------------------------------------------
        //  ViewModel
        //----------------------------------------------------------------------------
        protected override void OnStart()
        {
            // Force search items load
            SearchPanel.Collection.TriggerLoadingIfNeeded();
        }

        private async Task UpdatePublicationsPrivacyLevelAsync()
        {
            // Sends the selected entry's enum value as an int with CancellationToken.None, so the
            // call cannot be cancelled from this view model.
            await api.Users.UpdatePublicationsPrivacyLevel((int)PrivacyLevel.CurrentValue.InitialValue, CancellationToken.None);
        }
    }
}
