/*
 * Edits one social media link, its profile URL and username, for the type chosen in
 * InitParameters. Initialize stores the profile and type, then seeds both fields from the first
 * existing link of that type. Saving builds a SocialMediaLinkInfo, sends it, then adds it to or
 * swaps it into the cached profile's link list. On success, on the UI scheduler, it sends
 * SocialMediaHasBeenUpdatedMessage and closes the modal; IsBusy is set for the duration of the
 * whole operation.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class UpdateSocialMediaViewModel : ReactiveViewModel,
        IScreen,
        ITrackable,
        IHasInitializer<UpdateSocialMediaViewModel.InitParameters>,
        IModalViewModel
    {
        private readonly INavigationService _navigation;
        private readonly IApiService _api;
        private readonly IMessenger _messenger;

        private UserInfo _profile;
        private SocialMediaType _socialMediaType;
        private bool _isBusy;

        public IAsyncOperation Load { get; }
        public bool IsLoaded { get; private set; }
        public ICommand Close { get; }
        public ICommand SaveSocialMediaLink { get; }

        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

        public void CloseModel()
        {
            // Closes only when a modal handle is attached; otherwise Close does nothing.
            ModalHandle?.Close();
        }

        public FieldViewModel<string> ProfileLink { get; } = new FieldViewModel<string> { Title = Localizer.Localize("EnterProfileLink") };

        public FieldViewModel<string> Username { get; } = new FieldViewModel<string> { Title = Localizer.Localize("EnterUsername") };

        public class InitParameters
        {
            public UserInfo Profile { get; set; }
            public SocialMediaType SocialMediaType { get; set; }
        }

        public UserInfo Profile => _profile;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetAndRaiseIfChanged(ref _isBusy, value);
        }

        public UpdateSocialMediaViewModel(IApiService api, INavigationService navigation, IMessenger messenger)
        {
            _api = api;
            _navigation = navigation;
            _messenger = messenger;

            Close = new RelayCommand(CloseModel);
            SaveSocialMediaLink = new RelayCommand(ExecuteSaveSocialMediaLink);
        }


        private void ExecuteSaveSocialMediaLink()
        {
            // Set before the save starts; Finally clears it after either success or error.
            IsBusy = true;

            SaveSocialMediaLinkAsync()
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() =>
                {
                    IsBusy = false;
                })
                .Subscribe(_ =>
                {
                    _messenger.Send(new SocialMediaHasBeenUpdatedMessage());
                    CloseModel();
                }, e => ExceptionHandler.Handle(e));
        }

        async Task SaveSocialMediaLinkAsync()
        {
            // The first link of the edited type, or null when the profile has none.
            var socialMediaLink = Profile.UserProfileInfo.SocialMediaLinks.FirstOrDefault(b =>
                    b.SocialMediaTypeId == (int)_socialMediaType);

            // SocialMediaLinkId is -1 when no link of this type exists yet, otherwise the existing
            // id; for example, an existing link with id 12 is sent as 12. UpdatedOn is the UTC
            // time of the save.
            var request = new SocialMediaLinkInfo
            {
                SocialMediaLinkId = socialMediaLink == null ? -1 : socialMediaLink.SocialMediaLinkId,
                ItemTypeId = 7,
                SocialMediaTypeId = (int)_socialMediaType,
                UpdatedOn = DateTime.UtcNow,
                Link = ProfileLink.CurrentValue,
                Username = Username.CurrentValue
            };

            // If this throws, the list update below is skipped and the error reaches
            // ExceptionHandler through the observable.
            await _api.Users.SaveSocialMediaLink(request, System.Threading.CancellationToken.None);
            // The request object itself, not any server reply, becomes the cached entry. A newly
            // added link therefore keeps SocialMediaLinkId -1 locally.
            var updatedSocialMediaLink = request;

            // The saved link replaces or adds to the local list, so the profile stays in step
            // without reloading it.
            if (socialMediaLink == null)
            {
                Profile.UserProfileInfo.SocialMediaLinks.Add(updatedSocialMediaLink);
            }
            else
            {
                // FindIndex runs on a copy that keeps the list's order and uses the same predicate
                // as the lookup above. It therefore finds the index of that same first match.
                var linkIndexToUpdate = Profile.UserProfileInfo.SocialMediaLinks.ToList()
                    .FindIndex(l => l.SocialMediaTypeId == (int)_socialMediaType);
                Profile.UserProfileInfo.SocialMediaLinks[linkIndexToUpdate] = updatedSocialMediaLink;
            }
        }

        void InitSocialMedia()
        {
            var socialMediaLink = Profile.UserProfileInfo.SocialMediaLinks.FirstOrDefault(link =>
                link.SocialMediaTypeId == (int)_socialMediaType);

            // With no existing link of this type, both fields keep their initial values.
            if (socialMediaLink is not null)
            {
                ProfileLink.Init(socialMediaLink.Link);
                Username.Init(socialMediaLink.Username);
            }
        }

        public void Initialize(InitParameters parameters)
        {
            // Must run before saving, which reads Profile and _socialMediaType.
            _profile = parameters.Profile;
            _socialMediaType = parameters.SocialMediaType;

            InitSocialMedia();
        }

        public void Initialize(object parameters)
        {
            // A non-InitParameters argument throws InvalidCastException; a null argument fails
            // when reading Profile.
            Initialize((InitParameters)parameters);
        }


        /// <summary>
        /// Analytics name reported for this screen.
        /// </summary>
        public Screen GetScreenInfo() => new Screen
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.ProfileEditSocialMedia
        };
    }
}
