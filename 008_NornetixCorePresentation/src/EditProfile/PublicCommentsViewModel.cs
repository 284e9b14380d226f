/*
 * Shows the signed-in user's public comments as a paged, load-on-demand list and lets the user
 * choose who can see the comments tab. The constructor builds one InfiniteCollectionEx whose page
 * loader asks ICommentsService for the current user's comments, and every list-facing member and
 * event forwards to that collection. Assigning Data builds the privacy selector from the stored
 * comments-tab setting. After that, each later selection is sent to the users API while IsBusy is
 * held true.
 */
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Comments;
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
using Nornetix.CrossCutting.Extensions;
using GalaSoft.MvvmLight.Command;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class PublicCommentsViewModel : ReactiveViewModel, ITrackable
    {
        private readonly IApiService api;
        private readonly ICommentsService commentsService;
        public const int DefuaultChunkSize = 10;
        private readonly InfiniteCollectionEx<UserPublicComment> collection;
        /// <summary>
        /// Throws InvalidOperationException instead of handing out null, so a missing collection
        /// fails at first access rather than deeper in the view.
        /// </summary>
        private InfiniteCollectionEx<UserPublicComment> Collection
        {
            get
            {
                if (collection == null) { throw new InvalidOperationException(); }
                return collection;
            }
        }
        private UserInfo data;
        /// <summary>
        /// Set by the first value the privacy subscription receives, so that value, which reflects
        /// the stored setting, is not sent back to the server.
        /// </summary>
        private bool isPrivacyLevelInit;
        private bool isBusy;

        public ICommand ShowComment { get; }

        //----------------------------------------------------------------------------
        //  ITrackable
        //----------------------------------------------------------------------------

        public Screen GetScreenInfo()
        {
            // Reports this screen to analytics under the UserPublicComments resource name.
            return new Screen
            {
                Name = AnalyticsResources.UserPublicComments
            };
        }

        //----------------------------------------------------------------------------
        //  View properties
        //----------------------------------------------------------------------------

        public IDynamicCollection<UserPublicComment> Comments => Collection.Items;
        public IAsyncOperation LoadMore => Collection.LoadMore;
        public IAsyncOperation Refresh => Collection.Refresh;
        public IValueContainer<int?> Total => Collection.Total;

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
                // Builds a fresh selector on each assignment, listing every
                // UserProfilePrivacyLevel value with its description; Private doubles as the
                // undefined fallback entry.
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

                // The stored number is cast straight to the enum; if no member has that number,
                // the cast still succeeds, the search below finds no match and the selector starts
                // on the undefined Private entry.
                var level = (UserProfilePrivacyLevel)value.UserProfileInfo.ProfileTabsPrivacySetting.CommentsTabSetting;
                PrivacyLevel.Init(initialValue: PrivacyLevel.DataSource.FirstOrUndefined(x => x.InitialValue.Equals(level)));
                PrivacyLevel.Value.Subscribe(b =>
                {
                    // Skips the first emission so only choices made after initialization trigger
                    // an API call.
                    if (!isPrivacyLevelInit)
                    {
                        isPrivacyLevelInit = true;
                        return;
                    }
                    // IsBusy is raised before the request and cleared in Finally on the UI
                    // scheduler, so it drops whether the update succeeds or fails; errors go to
                    // ExceptionHandler instead of surfacing from the subscription.
                    IsBusy = true;
                    UpdateCommentsPrivacyLevelAsync()
                        .ToObservable()
                        .ObserveOn(Schedulers.UI)
                        .Finally(() =>
                        {
                            IsBusy = false;
                        }).Subscribe(_ => { }, e => ExceptionHandler.Handle(e));

                }).InScopeOf(Subscriptions);


                SetAndRaiseIfChanged(ref data, value);
            }
        }

        public PublicCommentsViewModel(ICommentsService commentsService, INavigationService navigation, IApiService api) : base()
        {
            this.commentsService = commentsService;
            this.api = api;
            isPrivacyLevelInit = false;
            // The title is the current user's first and last name joined by one space, for example
            // "A" and "B" give "A B"; it labels the ObjectLink sent with every page request.
            var title = Session.GetCurrentUser(true).FirstName + " " + Session.GetCurrentUser(true).LastName;
            // Nothing loads until TriggerLoadingIfNeeded is called by the view.
            collection = InfiniteCollection.PagedEx<UserPublicComment>(
                (options, c) => commentsService.GetUserPublicComments(new ObjectLink(Session.GetCurrentUser(true).Id, title), options, c),
                chunkSize: 20);

            // Navigates only when the comment has a non-default Target, converted to a content id;
            // otherwise the tap does nothing.
            ShowComment = new RelayCommand<UserPublicComment>(comment =>
            {
                if (comment.Target != default)
                {
                    navigation.ShowItem(comment.Target.ToContentId());
                }
               
            });
        }

        //----------------------------------------------------------------------------
        //  Events
        //----------------------------------------------------------------------------
        public event EventHandler EndReached
        {
            add => Collection.EndReached += value;
            remove => Collection.EndReached -= value;
        }

        //----------------------------------------------------------------------------
        //  ViewModel
        //----------------------------------------------------------------------------
        public void TriggerLoadingIfNeeded() => Collection.TriggerLoadingIfNeeded();
        public void StopLoading() => Collection.StopLoading();
        /// <summary>
        /// Returns the same instance the forwarding members use, so anything done to it shows up in
        /// Comments, Total and the load operations.
        /// </summary>
        public InfiniteCollectionEx<UserPublicComment> AsInfiniteCollection() => Collection;

        /// <summary>
        /// Sends the enum value behind the selected entry as an int with CancellationToken.None, so
        /// the request cannot be cancelled from here.
        /// </summary>
        private async Task UpdateCommentsPrivacyLevelAsync()
        {
            await api.Users.UpdateCommentsPrivacyLevel((int)PrivacyLevel.CurrentValue.InitialValue, CancellationToken.None);
        }
    }
}
