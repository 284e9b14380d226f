/*
 * A modal view model that edits a user's basic profile data. Initialize stores the UserInfo, and
 * OnStart runs Load, which fetches the dictionaries once. Assigning DataDictionaries then rebuilds
 * every select field from those dictionaries and selects the profile's current values. The
 * UpdateBasicData command validates the required fields and sends them through
 * UpdateBasicDataAsync, which also writes them into the shared Profile and restores the old values
 * if the request fails. On success, a message carrying the updated Profile is sent and the modal
 * closes. Initialize must run before the dictionaries arrive, because building the fields reads
 * Profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Toolkit.Mvvm.ComponentModel;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.EditProfile.DictionariesDataSources;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data;
using Unit = System.Reactive.Unit;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.EditProfile
{
    /// <summary>
    /// The two Initialize overloads serve the generic and the untyped initializer interfaces, and
    /// the untyped one forwards to the typed one.
    /// </summary>
    public class UpdateBasicDataViewModel : ReactiveViewModel, IScreen, ITrackable, IHasInitializer<UserInfo>, IHasInitializer, IModalViewModel
    {
        /// <summary>
        /// Compared with the raw InitialValue of the selected position, both to switch field
        /// visibility and to decide whether IndustryType is validated.
        /// </summary>
        private const string PositionIndustry = "Industry";
        private readonly INavigationService _navigation;
        private readonly IApiService _api;
        private readonly IMessenger _messenger;

        /// <summary>
        /// Assigned only in InitProfileBasicData, so validation in ExecuteUpdateBasicData depends
        /// on the dictionaries having been set first.
        /// </summary>
        private FieldsCollection _allFields;
        /// <summary>
        /// This is the caller's object, not a copy. UpdateBasicDataAsync mutates it in place, and
        /// the success message sends this same reference.
        /// </summary>
        private UserInfo _profile;
        private UserBasicDataDictionaries _dataDictionaries;
        /// <summary>
        /// True from the moment a valid update starts until its observable finishes, whether it
        /// succeeds or fails.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// A failed fetch leaves IsLoaded false, so a later run tries again. A successful one turns
        /// every later run into a no-op.
        /// </summary>
        public IAsyncOperation Load { get; }

        public bool IsLoaded { get; private set; }

        public ICommand UpdateBasicData { get; }
        public ICommand Close { get; }

        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

        /// <summary>
        /// Does nothing while ModalHandle is unset. It is used by the Close command and after a
        /// successful update.
        /// </summary>
        public void CloseModel()
        {
            ModalHandle?.Close();
        }

        public UserInfo Profile => _profile;

        public bool IsBusy
        {
            get => _isBusy;
            set => this.SetAndRaiseIfChanged(ref _isBusy, value);
        }

        public UserBasicDataDictionaries DataDictionaries
        {
            get => _dataDictionaries;
            set
            {
                // The fields are rebuilt from the incoming value before it is stored, so handlers
                // of the raised change already find the new select fields in place.
                InitProfileBasicData(value);
                this.SetAndRaiseIfChanged(ref _dataDictionaries, value);
            }
        }

        public SelectFieldViewModel<TimeZoneType> Timezone { get; set; }

        public SelectFieldViewModel<AdapterToLocalizable<string>> ProfileTitle { get; set; }

        public SelectFieldViewModel<AdapterToLocalizable<SpecialtyType>> Specialty { get; set; }
        
        public SelectFieldViewModel<AdapterToLocalizable<string>> SubSpecialty { get; set; }

        public SelectFieldViewModel<AdapterToLocalizable<string>> Position { get; set; }
        
        public SelectFieldViewModel<AdapterToLocalizable<ProfessionalPath>> ProfessionalPath { get; set; }

        public SelectFieldViewModel<AdapterToLocalizable<ProfessionalLevel>> ProfessionalLevel { get; set; }

        public SelectFieldViewModel<AdapterToLocalizable<string>> IndustryType { get; private set; }
        
        public SelectFieldViewModel<CountryType> Country { get; set; }

        public string MessengerChannelToken { get; private set; }

        /// <summary>
        /// The empty initial text is replaced by Init with the profile's value once the
        /// dictionaries are set. Being required, an empty name blocks the update.
        /// </summary>
        public EditTextFieldViewModel FirstName { get; } = new EditTextFieldViewModel("")
        {
            Title = Localizer.Localize("ProfileFirstName"),
            ValidationRules =
            {
                new FieldIsRequiredRule()
            }
        };

        public EditTextFieldViewModel LastName { get; } = new EditTextFieldViewModel("")
        {
            Title = Localizer.Localize("ProfileLastName"),
            ValidationRules =
            {
                new FieldIsRequiredRule()
            }
        };

        public EditTextFieldViewModel MiddleName { get; } = new EditTextFieldViewModel("")
        {
            Title = Localizer.Localize("ProfileMiddleName")
        };

        /// <summary>
        /// Has no validation rules and is left out of _allFields, so any value, including empty, is
        /// sent.
        /// </summary>
        public FieldViewModel<string> InformalFirstName { get; } = new FieldViewModel<string>()
        {
            Title = Localizer.Localize("EnterInformalFirstName")
        };

        public FieldViewModel<string> PrimaryPractice { get; } = new FieldViewModel<string>()
        {
            Title = Localizer.Localize("EnterYourPrimaryPractice")
        };

        public FieldViewModel<string> PracticeWebSite { get; } = new FieldViewModel<string>()
        {
            Title = Localizer.Localize("AddWebsite")
        };

        public EditTextFieldViewModel AccountEmail { get; } = new EditTextFieldViewModel("")
        {
            Title = Localizer.Localize("AccountEmail"),
            ValidationRules =
            {
                new FieldIsRequiredRule()
            }
        };

        public UpdateBasicDataViewModel(IApiService api, INavigationService navigation, IMessenger messenger)
        {
            _api = api;
            _navigation = navigation;
            _messenger = messenger;
            UpdateBasicData = new RelayCommand(ExecuteUpdateBasicData);
            Close = new RelayCommand(CloseModel);

            // Loading is skipped once it has succeeded, even if the dictionaries were replaced
            // later.
            Load = new AsyncOperation(async _ =>
            {
                if (IsLoaded)
                {
                    return;
                }

                var task = _api.Users.BasicDataDictionaries(CancellationToken.None);
                DataDictionaries = await task;

                IsLoaded = true;
                // IsLoaded is an auto-property without change notification, so the change is
                // raised here by hand.
                OnPropertyChanged(nameof(IsLoaded));
            });
        }

        /// <summary>
        /// Every select field is created anew on each call, and each initial selection is found by
        /// matching a profile value against its data source.
        /// </summary>
        public void InitProfileBasicData(UserBasicDataDictionaries dictionaries)
        {
            FirstName.Init(Profile.FirstName);
            LastName.Init(Profile.LastName);
            MiddleName.Init(Profile.MiddleName);
            InformalFirstName.Init(Profile.InformalName);
            AccountEmail.Init(Profile.AccountEmail);
            PrimaryPractice.Init(Profile.City);
            PracticeWebSite.Init(Profile.UserProfileInfo.Website);

            Timezone = new SelectFieldViewModel<TimeZoneType>
            {
                DataSource = new TimeZones(dictionaries).InScopeOf(Subscriptions)
            };
            // A missing TimeZoneId is compared as the default value of its type rather than
            // skipped.
            Timezone.Init(Timezone.DataSource.FirstOrUndefined(x =>
                x.Id.Equals(Profile.UserProfileInfo.TimeZoneId.GetValueOrDefault())));

            ProfileTitle = new SelectFieldViewModel<AdapterToLocalizable<string>>
            {
                DataSource = LocalizableSourceHelper.CreateStringSource(dictionaries.Titles).InScopeOf(Subscriptions)
            };
            // The match is on displayed text, so a stored title that differs in any character from
            // every dictionary title matches no item.
            ProfileTitle.Init(ProfileTitle.DataSource.FirstOrUndefined(x =>
                x.ToLocalizedString().Equals(Profile.Title)));

            // A placeholder with Id -1 and empty text is listed first. Each dictionary entry
            // becomes an item whose key is the Id and whose value is the Name and display text, so
            // an entry with key 5 and value "A" shows "A" and sends 5.
            Specialty = new SelectFieldViewModel<AdapterToLocalizable<SpecialtyType>> {
                DataSource = LocalizableSource<AdapterToLocalizable<SpecialtyType>>.CreateWith(
                    new AdapterToLocalizable<SpecialtyType>(new SpecialtyType { Id = -1, Name = String.Empty }, _ => String.Empty),
                    dictionaries.Specialties
                        .Select(s => new AdapterToLocalizable<SpecialtyType>(new SpecialtyType{Id = s.Key, Name = s.Value}, spec => spec.Name))
                        .ToList()).InScopeOf(Subscriptions)
            };
            Specialty.ValidationRules.Add(new FieldIsRequiredRule());
            // Matched by Id against Profile.SpecialtyId, unlike the string fields, which match on
            // text.
            Specialty.Init(Specialty.DataSource.FirstOrUndefined(x =>
                x.InitialValue.Id.Equals(Profile.SpecialtyId)));

            SubSpecialty = new SelectFieldViewModel<AdapterToLocalizable<string>>
            {
                DataSource = LocalizableSourceHelper.CreateStringSource(dictionaries.Subspecialties).InScopeOf(Subscriptions),
                ValidationRules =
                {
                    new FieldIsRequiredRule()
                }
            };
            // Profile.Specialty holds the text that this SubSpecialty field edits, and
            // UpdateBasicDataAsync writes the selection back to that same property.
            SubSpecialty.Init(SubSpecialty.DataSource.FirstOrUndefined(x =>
                x.ToLocalizedString().Equals(Profile.Specialty)));

            Position = new SelectFieldViewModel<AdapterToLocalizable<string>>
            {
                DataSource = LocalizableSourceHelper.CreateStringSource(dictionaries.Positions).InScopeOf(Subscriptions),
                ValidationRules =
                {
                    new FieldIsRequiredRule()
                }
            };
            Position.Init(Position.DataSource.FirstOrUndefined(x =>
                x.ToLocalizedString().Equals(Profile.Position)));

            // Uses the same placeholder pattern as Specialty, with each dictionary entry copied
            // into a new ProfessionalPath.
            ProfessionalPath = new SelectFieldViewModel<AdapterToLocalizable<ProfessionalPath>> {
                DataSource = LocalizableSource<AdapterToLocalizable<ProfessionalPath>>.CreateWith(
                    new AdapterToLocalizable<ProfessionalPath>(new ProfessionalPath{ Id = -1, Name = String.Empty}, _ => string.Empty),
                    dictionaries.ProfessionalPaths
                        .Select(s => 
                            new AdapterToLocalizable<ProfessionalPath>(new ProfessionalPath{ Id = s.Id, Name = s.Name}, path => path.Name))
                        .ToList())
            };
            ProfessionalPath.ValidationRules.Add(new FieldIsRequiredRule());
            ProfessionalPath.Init(ProfessionalPath.DataSource.FirstOrUndefined(x =>
                x.InitialValue.Id.Equals(Profile.UserProfileInfo.ProfessionalInfo.ProfessionalPathId)));

            // Shown but disabled. UpdateBasicDataAsync builds ProfessionalInfo with only the path
            // id, so no level is sent.
            ProfessionalLevel = new SelectFieldViewModel<AdapterToLocalizable<ProfessionalLevel>>
            {
                DataSource = LocalizableSource<AdapterToLocalizable<ProfessionalLevel>>.CreateWith(
                new AdapterToLocalizable<ProfessionalLevel>(new ProfessionalLevel{ Id = -1, Name = String.Empty}, _ => string.Empty),
                dictionaries.ProfessionalLevels
                    .Select(s => 
                        new AdapterToLocalizable<ProfessionalLevel>(s, state => state.Name))
                    .ToList()).InScopeOf(Subscriptions),
                CurrentEnabled = false
            };
            // The level id is read once here, and the lambda compares every item against this
            // value.
            var levelId = Profile.UserProfileInfo.ProfessionalInfo.ProfessionalLevelId;
            ProfessionalLevel.Init(ProfessionalLevel.DataSource.FirstOrUndefined(x =>
                x.InitialValue.Id.Equals(levelId)));

            IndustryType = new SelectFieldViewModel<AdapterToLocalizable<string>>
            {
                DataSource = LocalizableSourceHelper.CreateStringSource(dictionaries.IndustryTypes).InScopeOf(Subscriptions),
                ValidationRules =
                {
                    new FieldIsRequiredRule() 
                }
            };
            IndustryType.Init(IndustryType.DataSource.FirstOrUndefined(x =>
                x.ToLocalizedString().Equals(Profile.UserProfileInfo.IndustryType)));

            Country = new SelectFieldViewModel<CountryType>
            {
                DataSource = new Countries(dictionaries).InScopeOf(Subscriptions)
            };
            Country.Init(Country.DataSource.FirstOrUndefined(x =>
                x.Code.Equals(Profile.Country)));

            // Runs on every position change. "Industry" shows the industry type and hides path and
            // level, and any other position does the reverse.
            Position.Value.Subscribe(value =>
            {
                bool isIndustry = value.InitialValue == PositionIndustry;
                IndustryType.CurrentVisible = isIndustry;
                ProfessionalPath.CurrentVisible = !isIndustry;
                ProfessionalLevel.CurrentVisible = !isIndustry;
            });

            // Only the fields listed here are validated. IndustryType counts only while the
            // current position is "Industry", and the condition reads Position.CurrentValue
            // through a lambda rather than a stored value. ProfessionalPath is listed as always
            // validated, even while hidden.
            _allFields = new FieldsCollection(new ConditionalEnumerable<FieldViewModel>(new Func<FieldViewModel>[]
            {
                FirstName.Always(),
                LastName.Always(),
                Position.Always(),
                ProfessionalPath.Always(),
                IndustryType.If(() => Position.CurrentValue.InitialValue == PositionIndustry, null),
                Specialty.Always(),
                SubSpecialty.Always(),
                AccountEmail.Always()
            }));

            // Validates once right away, so the fields hold a validation state for the loaded
            // profile values.
            _allFields.Validate();
        }

        /// <summary>
        /// Does nothing if any field is invalid. The update message is sent and the modal closes
        /// only on success, so a rejected change keeps the edits on screen.
        /// </summary>
        private void ExecuteUpdateBasicData()
        {
            // Validation runs again here because the values may have changed since the fields were
            // built.
            _allFields.Validate();
            if (_allFields.AreValid)
            {
                // Set before the request starts and cleared only in Finally, so it spans the whole
                // round trip.
                IsBusy = true;

                // Work starts on Subscribe. Results are moved to the UI scheduler because Finally
                // touches IsBusy and the success handler closes the modal.
                UpdateBasicDataAsync().ToObservable()
                    .ObserveOn(App.Schedulers.UI)
                    .Finally(() =>
                    {
                        IsBusy = false;
                    })
                    .Subscribe(
                        _ =>
                        {
                            // Profile was already updated in place by UpdateBasicDataAsync, so
                            // receivers get the new values.
                            _messenger.Send(new BasicProfileDataHasBeenUpdatedMessage
                            {
                                Profile = Profile
                            });
                            CloseModel();
                        },
                        e => ExceptionHandler.Handle(e, false)
                    );
            }
        }
        
        private async Task UpdateBasicDataAsync()
        {
            // Each chained assignment writes the value into both the request and the shared
            // Profile object. The previous values are restored if the request fails.
            var saved = (Profile.FirstName, Profile.LastName, Profile.MiddleName, Profile.InformalName,
                Profile.AccountEmail, Profile.City, Profile.UserProfileInfo.Website, Profile.UserProfileInfo.TimeZoneId,
                Profile.Title, Profile.SpecialtyId, Profile.Specialty, Profile.Position,
                Profile.UserProfileInfo.ProfessionalInfo, Profile.UserProfileInfo.IndustryType, Profile.Country);
            // Timezone is sent as null when the selected item has an empty LocalizedValue.
            // Otherwise its Id is sent, so an item with Id 3 and text "X" sends 3.
            var task = _api.Users.UpdateBasicData(new UserBasicInfo
            {
                FirstName = Profile.FirstName = FirstName.CurrentValue,
                LastName = Profile.LastName = LastName.CurrentValue,
                MiddleName = Profile.MiddleName = MiddleName.CurrentValue,
                InformalName = Profile.InformalName = InformalFirstName.CurrentValue,
                AccountEmail = Profile.AccountEmail = AccountEmail.CurrentValue,
                City = Profile.City = PrimaryPractice.CurrentValue,
                Website = Profile.UserProfileInfo.Website = PracticeWebSite.CurrentValue,
                Timezone = Profile.UserProfileInfo.TimeZoneId = !string.IsNullOrEmpty(Timezone.CurrentValue.LocalizedValue) ? Timezone.CurrentValue.Id : null,
                UserTitle = Profile.Title = ProfileTitle.CurrentValue.ToLocalizedString(),
                Specialty = Profile.SpecialtyId = Specialty.CurrentValue.InitialValue.Id,
                Subspecialty = Profile.Specialty = SubSpecialty.CurrentValue.ToLocalizedString(),
                Position = Profile.Position = Position.CurrentValue.ToLocalizedString(),
                ProfessionalInfo = Profile.UserProfileInfo.ProfessionalInfo = new UserProfessionalInfo
                {
                    ProfessionalPathId = ProfessionalPath.CurrentValue.InitialValue.Id
                },
                IndustryType = Profile.UserProfileInfo.IndustryType = IndustryType.CurrentValue.InitialValue,
                Country = Profile.Country = Country.CurrentValue.Code
            }, CancellationToken.None);
            
            try
            {
                // Only a failure of the awaited request reaches the restore below.
                await task;
            }
            catch
            {
                // The tuple is read in the order it was built, Item1 through Item15, so the two
                // lists must stay in step when a field is added.
                Profile.FirstName = saved.Item1;
                Profile.LastName = saved.Item2;
                Profile.MiddleName = saved.Item3;
                Profile.InformalName = saved.Item4;
                Profile.AccountEmail = saved.Item5;
                Profile.City = saved.Item6;
                Profile.UserProfileInfo.Website = saved.Item7;
                Profile.UserProfileInfo.TimeZoneId = saved.Item8;
                Profile.Title = saved.Item9;
                Profile.SpecialtyId = saved.Item10;
                Profile.Specialty = saved.Item11;
                Profile.Position = saved.Item12;
                Profile.UserProfileInfo.ProfessionalInfo = saved.Item13;
                Profile.UserProfileInfo.IndustryType = saved.Item14;
                Profile.Country = saved.Item15;
                // Rethrown so the observable in ExecuteUpdateBasicData takes its error path
                // instead of its success path.
                throw;
            }
        }

        /// <summary>
        /// Stores the reference only. The fields are filled later, once DataDictionaries is set.
        /// </summary>
        public void Initialize(UserInfo parameters)
        {
            _profile = parameters;
        }

        public void Initialize(object parameters)
        {
            // An object of another type makes the cast throw.
            Initialize((UserInfo)parameters);
        }

        /// <summary>
        /// Identifies this screen to analytics by a fixed name from AnalyticsResources.
        /// </summary>
        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = AnalyticsResources.ProfileEditIntro
            };
        }

        protected override void OnStart()
        {
            // Starts loading only while no dictionaries are set, so a start after a successful
            // load keeps the existing fields and edits.
            if (DataDictionaries == null)
            {
                Load.Run(false);
            }
        }
    }
}
