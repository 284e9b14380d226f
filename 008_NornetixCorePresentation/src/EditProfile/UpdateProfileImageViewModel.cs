/*
 * Lets the user pick an image and apply it as either the profile photo or the practice logo.
 * Initialize stores the profile and image type; InitImage then seeds the picker with a remote file
 * at the current image path and sets the action title. UpdateImage uploads the picked file when it
 * exposes a URL. After a successful upload, on the UI scheduler, it sends a message that depends
 * on the image type and then closes. For the photo, the cached picture path is cleared and
 * ProfilePhotoHasBeenUpdatedMessage is sent; for the logo, the URL goes back through
 * PrimaryPracticeLogoHasBeenSelectedMessage.
 */
using Nornetix.Core.Infrastructure.Analytics;
namespace Nornetix.Core.Presentation.EditProfile
{
    using System;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Messaging;
    using System.IO;
    using GalaSoft.MvvmLight.Command;
    using static Nornetix.Core.BusinessLogic.App;
    using Nornetix.Core.Data.Users;
    using Nornetix.Core.Presentation.Cases.PostNewCase;
    using Nornetix.Core.Http;
    using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
    using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
    using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
    using Nornetix.Core.Presentation.Common;

    public class UpdateProfileImageViewModel : ReactiveViewModel,
                                             IScreen,
                                             IHasInitializer<UpdateProfileImageViewModel.InitParameters>,
                                             IModalViewModel
    {
        private readonly INavigationService _navigation;
        private readonly IApiService _api;
        private readonly IMessenger _messenger;

        private UserInfo _profile;
        private ImageType _imageType;
        private bool _isBusy;

        /// <summary>
        /// Upload images live in UpdateProfile/UploadProfileImages under the user's Documents
        /// folder. ImageFolderPath wraps this path for both this picker and the practice screen's
        /// picker.
        /// </summary>
        public static readonly string ImagesDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "UpdateProfile",
            "UploadProfileImages");

        public static readonly IFolderPath ImageFolderPath = new FolderPath(ImagesDirectory);

        public ICommand UpdateImage { get; }
        public ICommand Close { get; }

        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

        public void CloseModel()
        {
            // Without a modal handle, closing falls back to navigating back.
            if (ModalHandle is null)
            {
                _navigation.Back();
            }
            else
            {
                ModalHandle.Close();
            }
        }

        public class InitParameters
        {
            public UserInfo Profile { get; set; }
            public ImageType ImageType { get; set; }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetAndRaiseIfChanged(ref _isBusy, value);
        }

        /// <summary>
        /// Set only by InitImage: "Save" for the profile photo, "Select" for the practice logo.
        /// </summary>
        public string MainActionTitle { get; set; }
        public FilePickerViewModel ImagePicker { get; set; } = new FilePickerViewModel { FolderPath = ImageFolderPath };

        public UpdateProfileImageViewModel(INavigationService navigation, IApiService api, IMessenger messenger)
        {
            _navigation = navigation;
            _api = api;
            _messenger = messenger;

            UpdateImage = new RelayCommand(ExecuteUpdateImage);
            Close = new RelayCommand(CloseModel);
        }

        private void ExecuteUpdateImage()
        {
            // If the picked file has no URL, the command does nothing and IsBusy stays false.
            if (ImagePicker.CurrentValue is IHasFileUrl)
            {
                IsBusy = true;

                ExecuteUpdateImageAsync(ImagePicker.CurrentValue)
                    .ToObservable()
                    .ObserveOn(Schedulers.UI)
                    .Finally(() => IsBusy = false)
                    .Subscribe(_ =>
                    {
                        // Runs on the UI scheduler only after the upload succeeds; Finally clears
                        // IsBusy in both the success and error cases.
                        switch (_imageType)
                        {
                            case ImageType.ProfilePhoto:
                                _profile.ProfilePicture = string.Empty;
                                // The URL is read from the picker again at the moment the upload
                                // finishes.
                                var filePath = (ImagePicker.CurrentValue as IHasFileUrl).FileUrl;
                                _messenger.Send(new ProfilePhotoHasBeenUpdatedMessage { FileUrl = filePath });
                                break;
                            case ImageType.PrimaryPracticeLogo:
                                var filePath2 = (ImagePicker.CurrentValue as IHasFileUrl).FileUrl;
                                _messenger.Send(new PrimaryPracticeLogoHasBeenSelectedMessage
                                    { FileUrl = filePath2 });
                                break;
                        }

                        CloseModel();
                    }, e => ExceptionHandler.Handle(e));
            }
        }

        async Task ExecuteUpdateImageAsync(IFile file)
        {
            // An image type other than these two uploads nothing. The success handler then sends
            // no message but still closes.
            switch (_imageType)
            {
                case ImageType.ProfilePhoto:
                    await file.UploadInto(new ProfileImagesResourceReference(_imageType));
                    break;
                case ImageType.PrimaryPracticeLogo:
                    await file.UploadInto(null);
                    break;
            }
        }

        public void InitImage()
        {
            var filePath = string.Empty;
            // For any other image type, the path stays empty and MainActionTitle keeps its
            // previous value.
            switch (_imageType)
            {
                case ImageType.ProfilePhoto:
                    filePath = _profile.ProfilePicture;
                    MainActionTitle = "Save";
                    break;
                case ImageType.PrimaryPracticeLogo:
                    // The null-conditional yields a null path when the profile has no
                    // UserProfileInfo.
                    filePath = _profile.UserProfileInfo?.PracticeLogo;
                    MainActionTitle = "Select";
                    break;
            }

            ImagePicker.Init(new RemoteFile(filePath));
        }

        /// <summary>
        /// Must run before UpdateImage, since both the upload and InitImage read _imageType and
        /// _profile.
        /// </summary>
        public void Initialize(InitParameters parameters)
        {
            _profile = parameters.Profile;
            _imageType = parameters.ImageType;

            InitImage();
        }

        public void Initialize(object parameters)
        {
            // A non-InitParameters argument throws InvalidCastException. A null argument casts to
            // null and then fails when reading Profile.
            Initialize((InitParameters)parameters);
        }

    }
}
