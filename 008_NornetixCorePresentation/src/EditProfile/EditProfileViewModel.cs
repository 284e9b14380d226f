/*
 * Backs the screen where the signed-in user edits their own profile. Load fetches the current
 * user's UserInfo once through the API, and the Edit commands open separate update screens with
 * that same profile object. Those screens report back through messenger messages registered in
 * OnStart. Each handler copies the changed part into the local profile or stores an uploaded file
 * URL, then sets a matching HasBeenUpdated flag for the view to react to, and OnStop removes the
 * handlers. Hospital affiliations are removed here directly, first from the local list and then on
 * the server.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.ProfileInfo;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class EditProfileViewModel : ReactiveViewModel, IScreen, ITrackable, ITitleProvider
    {
        private readonly INavigationService navigation;
        private readonly IApiService api;
        private readonly IMessenger messenger;

        private bool isBusy;
        /// <summary>
        /// Change flags for the view: each is set to true when the matching update screen reports
        /// back through the messenger, or, for HospitalHasBeenRemoved, when a removal finishes.
        /// </summary>
        private bool hospitalHasBeenAdded;
        private bool hospitalHasBeenRemoved;
        private bool tagsHasBeenUpdated;
        private bool bioHasBeenUpdated;
        private bool socialMediaHasBeenUpdated;
        private bool basicProfileDataHasBeenUpdated;
        private bool primaryPracticeHasBeenUpdated;
        private bool educationHasBeenUpdated;
        private bool profilePhotoHasBeenUpdated;
        /// <summary>
        /// URLs of newly uploaded images, taken from ProfilePhotoHasBeenUpdatedMessage and
        /// PrimaryPracticeHasBeenUpdatedMessage; the constructor sets the photo URL to an empty
        /// string, while the logo URL stays null until its message arrives.
        /// </summary>
        private string updatedProfilePhotoUrl;
        private string updatedPrimaryPracticeLogoUrl;
        /// <summary>
        /// Shared profile object: the Edit commands pass this reference to the update screens, and
        /// the messenger handlers write into it directly, bypassing the Profile setter.
        /// </summary>
        private UserInfo profile;

        public string Title { get; } = Localizer.Localize("UpdateProfile");

        public ICommand EditBasicData { get; }
        public ICommand EditProfilePhoto { get; }
        public ICommand EditTags { get; }
        public ICommand EditPrimaryPractice { get; }
        public ICommand EditBiography { get; }
        public ICommand EditEducation { get; }
        public ICommand EditSocialMedia { get; }
        public ICommand EditHospitalAffilation { get; }
        public ICommand SetPersonInfo { get; }
        public ICommand SetPublicationsInfo { get; }
        public ICommand SetCommentsInfo { get; }
        public ICommand RemoveHospitalAffilation { get; }
        public ICommand OpenUrl { get; }
        
        /// <summary>
        /// Read by the view together with ProfilePhotoHasBeenUpdated and
        /// PrimaryPracticeHasBeenUpdated to show a newly uploaded image.
        /// </summary>
        public string UpdatedProfilePhotoUrl => updatedProfilePhotoUrl;
        public string UpdatedPrimaryPracticeLogoUrl => updatedPrimaryPracticeLogoUrl;
        
        public bool EducationHasBeenUpdated
        {
            get => educationHasBeenUpdated;
            set => SetAndRaiseIfChanged(ref educationHasBeenUpdated, value);
        }
        
        public bool PrimaryPracticeHasBeenUpdated
        {
            get => primaryPracticeHasBeenUpdated;
            set => SetAndRaiseIfChanged(ref primaryPracticeHasBeenUpdated, value);
        }
        
        public bool BasicProfileDataHasBeenUpdated
        {
            get => basicProfileDataHasBeenUpdated;
            set => SetAndRaiseIfChanged(ref basicProfileDataHasBeenUpdated, value);
        }
        
        public bool ProfilePhotoHasBeenUpdated
        {
            get => profilePhotoHasBeenUpdated;
            set => SetAndRaiseIfChanged(ref profilePhotoHasBeenUpdated, value);
        }
        
        public bool HospitalHasBeenAdded
        {
            get => hospitalHasBeenAdded;
            set => SetAndRaiseIfChanged(ref hospitalHasBeenAdded, value);
        }

        public bool HospitalHasBeenRemoved
        {
            get => hospitalHasBeenRemoved;
            set => SetAndRaiseIfChanged(ref hospitalHasBeenRemoved, value);
        }

        public bool TagsHasBeenUpdated
        {
            get => tagsHasBeenUpdated;
            set => SetAndRaiseIfChanged(ref tagsHasBeenUpdated, value);
        }

        public bool SocialMediaHasBeenUpdated
        {
            get => socialMediaHasBeenUpdated;
            set => SetAndRaiseIfChanged(ref socialMediaHasBeenUpdated, value);
        }

        public bool BioHasBeenUpdated
        {
            get => bioHasBeenUpdated;
            set => SetAndRaiseIfChanged(ref bioHasBeenUpdated, value);
        }

        public EditProfileViewModel(INavigationService navigation, IApiService api, IMessenger messenger)
        {
            this.navigation = navigation;
            this.api = api;
            this.messenger = messenger;
            updatedProfilePhotoUrl = string.Empty;
            HospitalHasBeenRemoved = SocialMediaHasBeenUpdated = PrimaryPracticeHasBeenUpdated = TagsHasBeenUpdated = BioHasBeenUpdated = HospitalHasBeenAdded = false;

            OpenUrl = new RelayCommand<string>(ExecuteOpenUrl);
            
            // These commands hand the profile to the child view models at the moment they run, so
            // each child gets the instance as it is then; before Load completes that is null.
            SetPersonInfo = new RelayCommand(() =>
            {
                PersonInfo.Data = profile;
            });
            
            SetPublicationsInfo = new RelayCommand(() =>
            {
                Publications.Data = profile;
                PublicationsV2.Data = profile;
            });

            SetCommentsInfo = new RelayCommand(() =>
            {
                Comments.Data = profile;
            });

            EditProfilePhoto = new RelayCommand<ImageType>(ExecuteEditProfilePhoto);
            
            // Each Edit command passes the current profile reference, which is null before Load
            // completes; changes come back through the messages handled in OnStart.
            EditBasicData = new RelayCommand(() =>
            {
                navigation.Present<UpdateBasicDataViewModel>(profile);
            });
            
            EditTags = new RelayCommand(() =>
            {
                navigation.Present<UpdateTagsViewModel>(profile);
            });
            
            EditPrimaryPractice = new RelayCommand(() =>
            {
                navigation.Present<UpdatePrimaryPracticeViewModel>(profile);
            });

            EditBiography = new RelayCommand(() =>
            {
                navigation.Present<UpdateBiographyViewModel>(profile);
            });

            EditEducation = new RelayCommand<EducationType>(ExecuteEditEducation);

            EditSocialMedia = new RelayCommand<SocialMediaType>(ExecuteEditSocialMedia);

            EditHospitalAffilation = new RelayCommand(() =>
            {
                navigation.Present<UpdateHospitalAffilationViewModel>(profile);
            });
            
            // The command parameter is the HospitalId of the affiliation to remove, matched in
            // RemoveHospitalAffilationAsync.
            RemoveHospitalAffilation = new RelayCommand<int>(ExecuteRemoveHospitalAffilation);

            // Child view models come from the shared factory here and receive their Data only
            // through the Set commands above.
            PersonInfo = ViewModelFactory.Instance.Create<PersonInfoViewModel>();
            Publications = ViewModelFactory.Instance.Create<PublicationsViewModel>();
            PublicationsV2 = ViewModelFactory.Instance.Create<PublicationsViewModelV2>();
            Comments = ViewModelFactory.Instance.Create<PublicCommentsViewModel>();
            
            // The delegate's parameter is the cancellation token passed on to the API call. The
            // IsLoaded guard makes later runs after a successful load return at once without a new
            // request, while a failed request leaves IsLoaded false so the next run tries again.
            Load = new AsyncOperation(async _ =>
            {
                if(IsLoaded)
                    return;

                var currentUserId = App.Session.GetCurrentUser().Id;
                Profile = await api.Users.Get(currentUserId, _);
                IsLoaded = true;
                // IsLoaded has a plain private setter, so its change is announced explicitly here.
                OnPropertyChanged(nameof(IsLoaded));
            });
        }

        private void ExecuteOpenUrl(string link)
        {
            navigation.ShowUrl(link);
        }

        /// <summary>
        /// Sets IsBusy and starts the removal without awaiting it; the task is turned into an
        /// observable so its end is handled on the UI scheduler.
        /// </summary>
        private void ExecuteRemoveHospitalAffilation(int hospitalId)
        {
            IsBusy = true;
            RemoveHospitalAffilationAsync(hospitalId)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() =>
                {
                    // Runs whether the task completes or fails, so both assignments happen in
                    // either case; the error itself goes to ExceptionHandler.Handle through the
                    // Subscribe error callback.
                    IsBusy = false;
                    HospitalHasBeenRemoved = true;
                })
                .Subscribe(_ => { }, e => ExceptionHandler.Handle(e));
        }

        private async Task RemoveHospitalAffilationAsync(int hospitalId)
        {
            // The entry is located by HospitalId on a copied list; if no affiliation matches,
            // FindIndex gives -1, which is then passed to RemoveAt.
            var index = Profile.UserProfileInfo.Affiliations.ToList().FindIndex(a => a.HospitalId == hospitalId);
            Profile.UserProfileInfo.Affiliations.RemoveAt(index);
            // Sent after the local removal, so the view's list has already changed when the
            // request goes out; CancellationToken.None means it cannot be cancelled from here.
            await api.Users.RemoveHospital(hospitalId, CancellationToken.None);
        }

        /// <summary>
        /// This method and the two below put the profile and the command parameter into the target
        /// screen's InitParameters, so one screen serves several image, education or social media
        /// kinds.
        /// </summary>
        private void ExecuteEditProfilePhoto(ImageType imageType)
        {
            navigation.Present<UpdateProfileImageViewModel>(new UpdateProfileImageViewModel.InitParameters() { Profile = profile, ImageType = imageType });
        }

        private void ExecuteEditEducation(EducationType educationType)
        {
            navigation.Present<UpdateEducationViewModel>(new UpdateEducationViewModel.InitParameters() { Profile = profile, EducationType = educationType });
        }

        private void ExecuteEditSocialMedia(SocialMediaType socialMediaType)
        {
            navigation.Present<UpdateSocialMediaViewModel>(new UpdateSocialMediaViewModel.InitParameters() { Profile = profile, SocialMediaType = socialMediaType });
        }

        public IAsyncOperation Load { get; }

        public PersonInfoViewModel PersonInfo { get; private set; }
        public PublicationsViewModel Publications { get; private set; }
        public PublicationsViewModelV2 PublicationsV2 { get; private set; }
        public PublicCommentsViewModel Comments { get; private set; }

        public bool IsLoaded { get; private set; }

        public bool IsBusy
        {
            get => isBusy;
            set => SetAndRaiseIfChanged(ref isBusy, value);
        }

        /// <summary>
        /// Setting Profile notifies bindings; Load assigns through here, whereas the messenger
        /// handlers write the backing field and signal through the flags instead.
        /// </summary>
        public UserInfo Profile
        {
            get => profile;
            set => SetAndRaiseIfChanged(ref profile, value);
        }

        public Screen GetScreenInfo() => new Screen() {Name = Infrastructure.Resources.Analytics.ProfileUpdate};

        /// <summary>
        /// Load is requested only while no profile has been loaded.
        /// </summary>
        protected override void OnStart()
        {
            if(Profile == null)
            {
                Load.ExecuteIfNotRunning();
            }

            // Registration happens on each start and is undone in OnStop, so the handlers are
            // active only while the screen runs.
            messenger.Register<BasicProfileDataHasBeenUpdatedMessage>(this, message =>
            {
                // Basic data replaces the whole profile instance, while the handlers below copy
                // one part of the incoming profile into the existing one and dereference profile,
                // so they need Load to have completed.
                profile = message.Profile;
                BasicProfileDataHasBeenUpdated = true;
            });
            
            messenger.Register<HospitalHasBeenAddedMessage>(this, message =>
            {
                profile.UserProfileInfo.Affiliations = message.Profile.UserProfileInfo.Affiliations;
                HospitalHasBeenAdded = true;
            });
            
            messenger.Register<TagsHasBeenUpdatedMessage>(this, message =>
            {
                profile.UserProfileInfo.Expertise = message.Profile.UserProfileInfo.Expertise;
                TagsHasBeenUpdated = true;
            });
            
            messenger.Register<BioHasBeenUpdatedMessage>(this, message =>
            {
                profile.UserProfileInfo.Biography = message.Profile.UserProfileInfo.Biography;
                BioHasBeenUpdated = true;
            });

            // Primary practice, photo, education and social media messages bring no profile data
            // into this object; the primary practice and photo handlers only record the uploaded
            // file URL exposed by the Updated…Url properties.
            messenger.Register<PrimaryPracticeHasBeenUpdatedMessage>(this, message =>
            {
                updatedPrimaryPracticeLogoUrl = message.FileUrl;
                PrimaryPracticeHasBeenUpdated = true;
            });
          
            messenger.Register<EducationHasBeenUpdatedMessage>(this, message =>
            {
                EducationHasBeenUpdated = true;
            });
          
            messenger.Register<SocialMediaHasBeenUpdatedMessage>(this, message =>
            {
                SocialMediaHasBeenUpdated = true;
            });
          
            messenger.Register<ProfilePhotoHasBeenUpdatedMessage>(this, message =>
            {
                updatedProfilePhotoUrl = message.FileUrl;
                ProfilePhotoHasBeenUpdated = true;
            });
        }

        protected override void OnStop()
        {
            // Removes every registration made for this recipient in OnStart, whatever the message
            // type.
            messenger.Unregister(this);
        }
    }
}
