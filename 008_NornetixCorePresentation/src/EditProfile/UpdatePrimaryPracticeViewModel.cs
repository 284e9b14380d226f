/*
 * Lets the user edit their primary practice details inside a modal. Initialize stores the profile.
 * OnStart triggers Load, which fetches the basic-data dictionaries and assigns DataDictionaries;
 * that setter seeds every text field from the profile and rebuilds the country and state pickers.
 * The country picker's value stream drives the state picker, either filling it with that country's
 * states or resetting and disabling it. Saving copies the field values into both a request and the
 * cached profile, sends the request, uploads the file held by ImageHolder, and on success sends
 * PrimaryPracticeHasBeenUpdatedMessage and closes. While the screen is started, a messenger
 * registration records the logo URL chosen on the image screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.EditProfile.DictionariesDataSources;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.EditProfile
{
    public class UpdatePrimaryPracticeViewModel : ReactiveViewModel, IScreen, ITrackable, IHasInitializer<UserInfo>, IModalViewModel
    {
        private readonly INavigationService _navigation;
        private readonly IApiService _api;
        private readonly IMessenger _messenger;

        /// <summary>
        /// Set only by Initialize. InitPrimariPractice and the save path both dereference it, so
        /// Initialize has to run before the dictionaries are loaded or anything is saved.
        /// </summary>
        private UserInfo _profile;
        private bool _isBusy;
        private UserBasicDataDictionaries _dataDictionaries;
        private bool _primaryPracticeLogoHasBeenSelected;
        /// <summary>
        /// Starts empty and is filled from PrimaryPracticeLogoHasBeenSelectedMessage. The save step
        /// forwards it, so if no logo was selected the update message carries an empty URL.
        /// </summary>
        private string _selectedPrimaryPracticeLogoUrl;

        public IAsyncOperation Load { get; }
        public bool IsLoaded { get; private set; }
        public ICommand UpdatePrimaryPractice { get; }
        public ICommand Close { get; }
        public ICommand EditLogo { get; }


        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

        public void CloseModel()
        {
            // Closes only when a modal handle has been attached; without one the Close command has
            // no effect.
            ModalHandle?.Close();
        }

        public UserInfo Profile => _profile;

        public string SelectedPrimaryPracticeLogoUrl => _selectedPrimaryPracticeLogoUrl;


        public bool PrimaryPracticeLogoHasBeenSelected
        {
            get => _primaryPracticeLogoHasBeenSelected;
            set => SetAndRaiseIfChanged(ref _primaryPracticeLogoHasBeenSelected, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetAndRaiseIfChanged(ref _isBusy, value);
        }

        public SelectFieldViewModel<CountryType> PrimaryPracticeCountry { get; set; }
        public SelectFieldViewModel<AdapterToLocalizable<CountryState>> PrimaryPracticeState { get; set; }

        public UserBasicDataDictionaries DataDictionaries
        {
            get => _dataDictionaries;
            set
            {
                // Runs before the field is stored and the change is raised, so anyone listening to
                // DataDictionaries sees the fields and pickers already rebuilt. It runs on every
                // assignment, even of the same instance, recreating both pickers and adding a
                // fresh country subscription each time.
                InitPrimariPractice(value);
                SetAndRaiseIfChanged(ref _dataDictionaries, value);
            }
        }

        /// <summary>
        /// Creates a new image view model through the factory on every read, with the same
        /// parameters that ExecuteEditLogo passes to navigation.
        /// </summary>
        public UpdateProfileImageViewModel EditImageModel => ViewModelFactory.Instance
            .Create<UpdateProfileImageViewModel>(new UpdateProfileImageViewModel.InitParameters()
            {
                Profile = _profile,
                ImageType = ImageType.PrimaryPracticeLogo
            });

        private void ExecuteEditLogo()
        {
            // The presented screen reports its choice back as
            // PrimaryPracticeLogoHasBeenSelectedMessage, which the handler registered in OnStart
            // stores.
            _navigation.Present<UpdateProfileImageViewModel>(new UpdateProfileImageViewModel.InitParameters()
            {
                Profile = _profile,
                ImageType = ImageType.PrimaryPracticeLogo
            });
        }

        public UpdatePrimaryPracticeViewModel(INavigationService navigation, IApiService api, IMessenger messenger)
        {
            _navigation = navigation;
            _api = api;
            _messenger = messenger;
            _selectedPrimaryPracticeLogoUrl = String.Empty;

            UpdatePrimaryPractice = new RelayCommand(ExecuteUpdatePrimaryPractice);
            Close = new RelayCommand(CloseModel);
            EditLogo = new RelayCommand(ExecuteEditLogo);
            Load = new AsyncOperation(async _ =>
            {
                // IsLoaded is set only after the await, so a failed fetch leaves it false and a
                // later run retries. After one success, any further run returns at once.
                if (IsLoaded)
                    return;

                var dictionaries = await _api.Users.BasicDataDictionaries(System.Threading.CancellationToken.None);

                DataDictionaries = dictionaries;

                IsLoaded = true;
                // IsLoaded has a plain private setter, so its change notification is raised by
                // hand here.
                OnPropertyChanged(nameof(IsLoaded));
            });
        }

        private void ExecuteUpdatePrimaryPractice()
        {
            // Set before the work starts; Finally clears it on the UI scheduler after either
            // completion or error.
            IsBusy = true;

            UpdateUpdatePrimaryPracticeAsync()
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() =>
                {
                    IsBusy = false;
                })
                .Subscribe(_ =>
                {
                    // Runs only after the request and the upload succeeded, so the cached logo is
                    // cleared, the update message is sent and the modal is closed on success alone.
                    _profile.UserProfileInfo.PracticeLogo = string.Empty;
                    _messenger.Send(new PrimaryPracticeHasBeenUpdatedMessage
                        { FileUrl = _selectedPrimaryPracticeLogoUrl });
                    CloseModel();
                }, e => ExceptionHandler.Handle(e));
        }

        async Task UpdateUpdatePrimaryPracticeAsync()
        {
            // Each chained assignment writes a field value into both the request and the cached
            // profile before the request is sent. The profile therefore holds the edited values
            // whether or not the call later succeeds.
            var request = new UserPracticeInfo();

            request.Name = Profile.UserProfileInfo.PracticeName = PrimaryPracticeName.CurrentValue;
            request.Phone = Profile.UserProfileInfo.OfficePhone = PrimaryPracticePhone.CurrentValue;
            request.Email = _profile.UserProfileInfo.PracticeEmail = PrimaryPracticeEmail.CurrentValue;
            request.Website = _profile.UserProfileInfo.Website = PrimaryPracticeWeb.CurrentValue;
            request.Fax = _profile.UserProfileInfo.Fax = PrimaryPracticeFax.CurrentValue;
            request.Address1 = _profile.UserProfileInfo.Address = PrimaryPracticeAdd1.CurrentValue;
            request.Address2 = _profile.UserProfileInfo.OfficeAddress = PrimaryPracticeAdd2.CurrentValue;
            request.City = _profile.UserProfileInfo.OfficeCity = PrimaryPracticeCity.CurrentValue;
            request.ZipCode = _profile.UserProfileInfo.OfficeZip = PrimaryPracticeZip.CurrentValue;
            // The state is sent as the selected adapter's display string and the country as its
            // Code. These are the same forms InitPrimariPractice matches against: state by name,
            // country by code.
            request.State = _profile.UserProfileInfo.OfficeState = PrimaryPracticeState.CurrentValue.ToLocalizedString();
            request.Country = _profile.UserProfileInfo.OfficeCountry = PrimaryPracticeCountry.CurrentValue.Code;

            // The logo upload starts only after the practice update returns. If the update throws,
            // the upload is skipped and the error reaches the handler in
            // ExecuteUpdatePrimaryPractice.
            await _api.Users.UpdateUpdatePrimaryPractice(request, System.Threading.CancellationToken.None);

            await ImageHolder.CurrentValue.UploadInto(new ProfileImagesResourceReference(ImageType.PrimaryPracticeLogo));
        }

        public void InitPrimariPractice(UserBasicDataDictionaries dictionaries)
        {
            // Each dictionary assignment resets the logo picker to an empty file before the text
            // fields are seeded from the profile.
            ImageHolder.Init(IFile.Empty);

            PrimaryPracticeName.Init(_profile.UserProfileInfo.PracticeName);
            PrimaryPracticePhone.Init(_profile.UserProfileInfo.OfficePhone);
            PrimaryPracticeFax.Init(_profile.UserProfileInfo.Fax);
            PrimaryPracticeEmail.Init(_profile.UserProfileInfo.PracticeEmail);
            PrimaryPracticeWeb.Init(_profile.UserProfileInfo.Website);
            PrimaryPracticeAdd1.Init(_profile.UserProfileInfo.Address);
            PrimaryPracticeAdd2.Init(_profile.UserProfileInfo.OfficeAddress);
            PrimaryPracticeCity.Init(_profile.UserProfileInfo.OfficeCity);
            PrimaryPracticeZip.Init(_profile.UserProfileInfo.OfficeZip);

            // A new country picker is built on each call. Its data source is tied to
            // Subscriptions, the same scope the country subscription below uses.
            PrimaryPracticeCountry = new SelectFieldViewModel<CountryType>
            {
                DataSource = new Countries(dictionaries).InScopeOf(Subscriptions)
            };

            // An empty stored country selects Undefined. Otherwise the first country whose Code
            // equals the stored value under case-sensitive ordinal comparison is chosen; for
            // example, "US" matches "US" but not "us". If nothing matches, FirstOrUndefined falls
            // back to Undefined.
            PrimaryPracticeCountry.Init(string.IsNullOrEmpty(_profile.UserProfileInfo.OfficeCountry)
                ? PrimaryPracticeCountry.DataSource.Undefined
                : PrimaryPracticeCountry.DataSource.FirstOrUndefined(x =>
                    x.Code.Equals(_profile.UserProfileInfo.OfficeCountry))
            );


            // Placeholder source with one undefined entry (Id -1, empty name and code, empty
            // label) and no items. The country handler below refills this same instance with
            // states and empties it again.
            var unerfinedSource = LocalizableSource<AdapterToLocalizable<CountryState>>.CreateWith(
                new AdapterToLocalizable<CountryState>(
                    new CountryState { Id = -1, Name = string.Empty, TwoLettersCode = string.Empty }, _ => String.Empty),
                new List<AdapterToLocalizable<CountryState>>()).InScopeOf(Subscriptions);

            // The state picker starts disabled on the placeholder and is enabled only when the
            // selected country has states.
            PrimaryPracticeState = new SelectFieldViewModel<AdapterToLocalizable<CountryState>>
            {
                DataSource = unerfinedSource,
                CurrentEnabled = false
            };

            PrimaryPracticeCountry.Value.Subscribe(value =>
            {
                // Three outcomes. A defined country with states fills and enables the state
                // picker. A defined country without states, or Undefined, resets and disables it.
                if (value.Code != PrimaryPracticeCountry.DataSource.Undefined.Code)
                {
                    // Takes the States of the dictionary country whose TwoLettersCode equals the
                    // selected Code, so the country list and the dictionary must agree on codes.
                    var states = dictionaries.Countries.FirstOrDefault(x => x.TwoLettersCode.Equals(value.Code)).States;
                    // Fills the current source with the country's states, each labelled by its
                    // Name. The cast holds because this class only ever assigns a
                    // LocalizableSource to DataSource.
                    if (states is not null && states.Any())
                    {
                        (PrimaryPracticeState.DataSource as LocalizableSource<AdapterToLocalizable<CountryState>>).Set(
                            states.Select(s => new AdapterToLocalizable<CountryState>(s, state => state.Name))
                                .ToList());


                        // Preselects the state whose Name equals the stored OfficeState. After
                        // switching to a country that has no state with that name, the picker
                        // falls back to Undefined.
                        PrimaryPracticeState.Init(PrimaryPracticeState.DataSource.FirstOrUndefined(x =>
                            x.InitialValue.Name.Equals(_profile.UserProfileInfo.OfficeState)));
                        
                        PrimaryPracticeState.CurrentEnabled = true;
                    }
                    else
                    {
                        // The placeholder may still hold a previous country's states, because it
                        // is the same object filled above. So it is reassigned and emptied before
                        // Undefined is selected.
                        PrimaryPracticeState.DataSource = unerfinedSource;
                        (PrimaryPracticeState.DataSource as LocalizableSource<AdapterToLocalizable<CountryState>>).Set(
                            new List<AdapterToLocalizable<CountryState>>());
                        PrimaryPracticeState.Init(PrimaryPracticeState.DataSource.Undefined);
                        PrimaryPracticeState.CurrentEnabled = false;
                    }
                }
                else
                {
                    // Same reset as the no-states branch, applied when the country is Undefined.
                    PrimaryPracticeState.DataSource = unerfinedSource;
                    (PrimaryPracticeState.DataSource as LocalizableSource<AdapterToLocalizable<CountryState>>).Set(
                        new List<AdapterToLocalizable<CountryState>>());
                    PrimaryPracticeState.Init(PrimaryPracticeState.DataSource.Undefined);
                    PrimaryPracticeState.CurrentEnabled = false;
                }
            }).InScopeOf(Subscriptions);
        }


        /// <summary>
        /// Only stores the profile; the fields are seeded later, when DataDictionaries is assigned.
        /// </summary>
        public void Initialize(UserInfo parameters)
        {
            _profile = parameters;
        }

        /// <summary>
        /// Shares its folder with the image screen's picker through
        /// UpdateProfileImageViewModel.ImageFolderPath.
        /// </summary>
        public FilePickerViewModel ImageHolder { get; set; } = new FilePickerViewModel
            { FolderPath = UpdateProfileImageViewModel.ImageFolderPath };

        public FieldViewModel<string> PrimaryPracticeName { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticeName") };

        public FieldViewModel<string> PrimaryPracticePhone { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticePhone") };

        public FieldViewModel<string> PrimaryPracticeFax { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticeFax") };

        public FieldViewModel<string> PrimaryPracticeEmail { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticeEmail") };

        public FieldViewModel<string> PrimaryPracticeWeb { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticeWeb") };

        public FieldViewModel<string> PrimaryPracticeAdd1 { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticeAdd1") };

        public FieldViewModel<string> PrimaryPracticeAdd2 { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticeAdd2") };

        public FieldViewModel<string> PrimaryPracticeCity { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticeCity") };

        public FieldViewModel<string> PrimaryPracticeZip { get; } = new FieldViewModel<string>()
            { Title = Localizer.Localize("EnterPracticeZip") };

        public void Initialize(object parameters)
        {
            // A non-UserInfo argument throws InvalidCastException from the cast; a null argument
            // passes through as a null profile.
            Initialize((UserInfo)parameters);
        }


        public Screen GetScreenInfo() => new Screen
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.ProfileEditPrimaryPractice
        };

        protected override void OnStart()
        {
            // Load runs only while no dictionaries are set, and Load's own IsLoaded guard also
            // stops repeat fetches.
            if (DataDictionaries is null)
                Load.Run(false);

            // Registered on start and removed in OnStop, so logo selections are recorded only
            // while this screen is active.
            _messenger.Register<PrimaryPracticeLogoHasBeenSelectedMessage>(this, message =>
            {
                _selectedPrimaryPracticeLogoUrl = message.FileUrl;
                PrimaryPracticeLogoHasBeenSelected = true;
            });
        }


        protected override void OnStop()
        {
            // Removes every messenger registration held by this instance.
            _messenger.Unregister(this);
        }
    }
}
