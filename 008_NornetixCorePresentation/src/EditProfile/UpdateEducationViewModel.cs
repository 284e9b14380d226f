/*
 * Edits the education entry of one EducationType in a user's profile, shown in a modal. Initialize
 * stores the profile and type, then InitEducation builds a live search field per education type.
 * It pre-fills the matching field and the free-text name from the profile's first entry of that
 * type, and seeds the graduation year picker. The UpdateEducation command runs
 * UpdateEducationAsync, which reads either the typed name or the type's search selection, sends it
 * to the API, then removes, updates or adds the local entry. On success a message is sent and the
 * modal closes.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.EditProfile;

public class UpdateEducationViewModel : ReactiveViewModel, ITrackable, IHasInitializer<UpdateEducationViewModel.InitParameters>, IModalViewModel
{
    private readonly INavigationService navigation;
    private readonly IApiService api;
    private readonly IMessenger messenger;

    private UserInfo profile;

    public UserInfo Profile => profile;

    private EducationType educationType;

    public EducationType EducationType => educationType;

    private bool isBusy;

    /// <summary>
    /// Bound busy flag, true while an update runs; change notification is raised only on an actual
    /// change.
    /// </summary>
    public bool IsBusy
    {
        get => isBusy;
        set => this.SetAndRaiseIfChanged(ref isBusy, value);
    }

    /// <summary>
    /// Returns the 100 years before the current UTC year as strings, oldest first, leaving out the
    /// current year itself; for a current year Y the list runs from Y-100 to Y-1.
    /// </summary>
    private List<string> GenerateYears()
    {
        int currentYear = DateTime.UtcNow.Year;
        var yearList = new List<string>();

        for (int year = currentYear - 100; year < currentYear; year++)
        {
            yearList.Add(year.ToString());
        }

        return yearList;
    }

    /// <summary>
    /// Filled once in the constructor; feeds YearOfGraduation's data source.
    /// </summary>
    private List<string> YearsOfEducation { get; }

    public LifeSearchFieldViewModel<AdapterToLocalizable<UserFellowshipInfo>> Fellowships { get; set; }

    public LifeSearchFieldViewModel<AdapterToLocalizable<UserResidencyInfo>> Residency { get; set; }

    public LifeSearchFieldViewModel<AdapterToLocalizable<UserInternshipInfo>> Internships { get; set; }

    public LifeSearchFieldViewModel<AdapterToLocalizable<UserMedicalSchoolInfo>> MedicalProffessionalSchools { get; set; }

    public LifeSearchFieldViewModel<AdapterToLocalizable<UserUniversityInfo>> Undergraduate { get; set; }

    public SelectFieldViewModel<AdapterToLocalizable<string>> YearOfGraduation { get; set; }

    /// <summary>
    /// Free-text school name, used when EducationFromNewSystem is false.
    /// </summary>
    public FieldViewModel<string> EducationName { get; } = new FieldViewModel<string>((string)null)
    {
        Title = Localizer.Localize("EnterEducation")
    };

    /// <summary>
    /// Starts from a factory returning true; while true, the saved title comes from the type's
    /// search selection rather than EducationName.
    /// </summary>
    public FieldViewModel<bool> EducationFromNewSystem { get; } = new FieldViewModel<bool>(() => true)
    {
        Title = Localizer.Localize("EducationFromNewSystem")
    };

    public IAsyncOperation Load { get; }

    public bool IsLoaded { get; private set; }

    public ICommand Close { get; }

    public ICommand UpdateEducation { get; }

    public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

    /// <summary>
    /// Does nothing when no ModalHandle has been assigned.
    /// </summary>
    public void CloseModel()
    {
        this.ModalHandle?.Close();
    }

    public UpdateEducationViewModel(INavigationService navigation, IApiService api, IMessenger messenger)
    {
        this.navigation = navigation;
        this.api = api;
        this.messenger = messenger;
        Close = new RelayCommand(CloseModel, false);
        UpdateEducation = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteUpdateEducation, false);
        YearsOfEducation = GenerateYears();
    }

    /// <summary>
    /// Builds the payload from the current inputs, sends it, then mirrors the change into the local
    /// profile. Needs Initialize first, since Profile and the search fields are null before it.
    /// When the API call throws, the local profile is left unchanged and the exception reaches
    /// ExecuteUpdateEducation's error handler.
    /// </summary>
    private async Task UpdateEducationAsync()
    {
        string education = string.Empty;
        string logo = string.Empty;
        int id = 0;

        // Index of the profile's first entry of this type, -1 when there is none; the ToList copy
        // keeps the same order, so the index is valid on the original list.
        var currentEducation = Profile.UserProfileInfo.EducationInfo.ToList().FindIndex(i => i.EducationType.Equals(educationType));

        // Free-text mode leaves id at 0 and logo empty, so only the typed name is sent.
        if (!EducationFromNewSystem.CurrentValue)
        {
            education = EducationName.CurrentValue;
        }
        else
        {
            // A type outside these five cases keeps an empty title, id 0 and no logo.
            switch (educationType)
            {
                // Each case reads the selected item; while the field still holds its placeholder,
                // id is -1 and the name is empty.
                case EducationType.Undergraduate:
                    education = Undergraduate.CurrentValue.ToLocalizedString();
                    id = Undergraduate.CurrentValue.InitialValue.Id;
                    logo = Undergraduate.CurrentValue.InitialValue.Logo;
                    break;
                case EducationType.MedicalProffessionalSchool:
                    education = MedicalProffessionalSchools.CurrentValue.ToLocalizedString();
                    id = MedicalProffessionalSchools.CurrentValue.InitialValue.Id;
                    logo = MedicalProffessionalSchools.CurrentValue.InitialValue.Logo;
                    break;
                case EducationType.Internship:
                    education = Internships.CurrentValue.ToLocalizedString();
                    id = Internships.CurrentValue.InitialValue.Id;
                    logo = Internships.CurrentValue.InitialValue.Logo;
                    break;
                case EducationType.Residency:
                    education = Residency.CurrentValue.ToLocalizedString();
                    id = Residency.CurrentValue.InitialValue.Id;
                    logo = Residency.CurrentValue.InitialValue.Logo;
                    break;
                case EducationType.Fellowship:
                    education = Fellowships.CurrentValue.ToLocalizedString();
                    id = Fellowships.CurrentValue.InitialValue.Id;
                    logo = Fellowships.CurrentValue.InitialValue.Logo;
                    break;
            }
        }

        // The -1 placeholder id is sent as 0, and the graduation year is sent whichever type is
        // being edited.
        var data = new UserEducationalTypeInfo
        {
            Type = educationType,
            ShowFromNewSystem = EducationFromNewSystem.CurrentValue,
            Title = education,
            ItemId = id == -1 ? 0 : id,
            YearOfGraduationFromMedicalSchool = YearOfGraduation.CurrentValue.ToLocalizedString(),
        };
        await api.Users.UpdateEducation( data, CancellationToken.None );
        
        // An id of -1 with an empty title means the placeholder was left selected, which clears
        // this type: an existing entry is removed, and nothing is added when there was none.
        // Example: with the Residency field on its placeholder, the API gets ItemId 0 and Title
        // "", and the local residency entry is dropped.
        if (id == -1 && string.IsNullOrEmpty( education ))
        {
            if (currentEducation != -1)
            {
                // The local profile is changed only after the API call succeeded.
                Profile.UserProfileInfo.EducationInfo.RemoveAt(currentEducation);
            }
        }
        else if(currentEducation != -1)
        {
            // Updates the existing entry in place; in free-text mode its id becomes 0 and its logo
            // empty.
            Profile.UserProfileInfo.EducationInfo[currentEducation].UserEducationId = id;
            Profile.UserProfileInfo.EducationInfo[currentEducation].School = education;
            Profile.UserProfileInfo.EducationInfo[currentEducation].LogoUrl = logo;
        }
        else
        {
            // No entry of this type exists yet, so a new one is appended.
            Profile.UserProfileInfo.EducationInfo.Add(new UserEducationInfo
            {
                UserEducationId = id,
                School = education,
                LogoUrl = logo,
                EducationType = educationType,
            });
        }
    }

    /// <summary>
    /// The Task is wrapped as an observable so the result is handled on Schedulers.UI; Finally
    /// clears IsBusy after success or failure.
    /// </summary>
    private void ExecuteUpdateEducation()
    {
        IsBusy = true;
        UpdateEducationAsync()
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Finally
                (
                    () =>
                        {
                            IsBusy = false;
                        }
                )
            .Subscribe(
                         _ =>
                             {
                                 // The message carries no data; the change lives in the profile
                                 // object passed to Initialize, which UpdateEducationAsync edited.
                                 messenger.Send(new EducationHasBeenUpdatedMessage());
                                 CloseModel();
                             }, e =>
                                    {
                                        ExceptionHandler.Handle(e);
                                    }
            );
    }

    /// <summary>
    /// Rebuilds all five search fields on every call, whichever type is being edited. Each adapter
    /// pairs an API search with a placeholder item (Id -1, empty Name) and uses Name as the display
    /// text.
    /// </summary>
    private void InitEducation()
    {
        Residency = SearchHelper.CreateSearchModel(new SearchAdapter<UserResidencyInfo>(
                                                       async query => await api.Users.SearchResidency(query, CancellationToken.None),
                                                       new UserResidencyInfo() { Id = -1, Name = string.Empty },
                                                        baseObject => baseObject.Name
                                                   ));
        
        Fellowships = SearchHelper.CreateSearchModel(new SearchAdapter<UserFellowshipInfo>(
                                                       async query => await api.Users.SearchFellowships( query, CancellationToken.None),
                                                       new UserFellowshipInfo() { Id = -1, Name = string.Empty },
                                                        baseObject => baseObject.Name
                                                   ));

        Internships = SearchHelper.CreateSearchModel(new SearchAdapter<UserInternshipInfo>(
                                                         async query => await api.Users.SearchInternship( query, CancellationToken.None),
                                                         new UserInternshipInfo(){ Id = -1, Name = string.Empty },
                                                         baseObject => baseObject.Name
                                                         ));

        MedicalProffessionalSchools = SearchHelper.CreateSearchModel(new SearchAdapter<UserMedicalSchoolInfo>(
                                                                         async query => await api.Users.SearchMedicalSchool( query, CancellationToken.None),
                                                                         new UserMedicalSchoolInfo() { Id = -1, Name = string.Empty },
                                                                         baseObject => baseObject.Name
                                                                         ));

        Undergraduate = SearchHelper.CreateSearchModel(new SearchAdapter<UserUniversityInfo>(
                                                           async query => await api.Users.SearchUniversity( query, CancellationToken.None),
                                                           new UserUniversityInfo() { Id = -1, Name = string.Empty  },
                                                           baseObject => baseObject.Name
                                                           ));


        // The entry this editor opens for (its type's first, when it names a school) shows in its
        // type's search field (set: the field already holds its placeholder, which Init keeps) and
        // in the name field, so saving it unchanged keeps it.
        var entry = profile.UserProfileInfo.EducationInfo.FirstOrDefault(i => i.EducationType == educationType);
        // Pre-filling is skipped when the profile has no entry of this type or its School is null
        // or empty; the fields then keep their placeholder and EducationName stays null.
        if (!string.IsNullOrEmpty(entry?.School))
        {
            EducationName.Init(entry.School);
            switch (educationType)
            {
                case EducationType.Undergraduate:
                    Undergraduate.Set(new AdapterToLocalizable<UserUniversityInfo>(new UserUniversityInfo { Id = entry.UserEducationId, Name = entry.School, Logo = entry.LogoUrl }, x => x.Name));
                    break;
                case EducationType.MedicalProffessionalSchool:
                    MedicalProffessionalSchools.Set(new AdapterToLocalizable<UserMedicalSchoolInfo>(new UserMedicalSchoolInfo { Id = entry.UserEducationId, Name = entry.School, Logo = entry.LogoUrl }, x => x.Name));
                    break;
                case EducationType.Internship:
                    Internships.Set(new AdapterToLocalizable<UserInternshipInfo>(new UserInternshipInfo { Id = entry.UserEducationId, Name = entry.School, Logo = entry.LogoUrl }, x => x.Name));
                    break;
                case EducationType.Residency:
                    Residency.Set(new AdapterToLocalizable<UserResidencyInfo>(new UserResidencyInfo { Id = entry.UserEducationId, Name = entry.School, Logo = entry.LogoUrl }, x => x.Name));
                    break;
                case EducationType.Fellowship:
                    Fellowships.Set(new AdapterToLocalizable<UserFellowshipInfo>(new UserFellowshipInfo { Id = entry.UserEducationId, Name = entry.School, Logo = entry.LogoUrl }, x => x.Name));
                    break;
            }
        }

        // Toggling the flag switches which input accepts edits; DistinctUntilChanged drops
        // repeated values, and the subscription is scoped to Subscriptions.
        this.EducationFromNewSystem
            .Value
            .DistinctUntilChanged()
            .Subscribe(educationFromNewSystem =>
                       {
                           Fellowships.CurrentEnabled = educationFromNewSystem;
                           EducationName.CurrentEnabled = !educationFromNewSystem;
                       })
            .InScopeOf( Subscriptions );

        // The year options come from YearsOfEducation, and their source is scoped to Subscriptions
        // like the toggle above.
        this.YearOfGraduation = new SelectFieldViewModel<AdapterToLocalizable<string>>() { 
            DataSource = LocalizableSourceHelper.CreateStringSource(YearsOfEducation).InScopeOf(Subscriptions)
        };

        // The preselected year comes from the medical-school entry whatever type is being edited;
        // with no such entry the year is empty.
        var educationGraduation = profile.UserProfileInfo.EducationInfo.FirstOrDefault(i => i.EducationType == EducationType.MedicalProffessionalSchool);
        string year = educationGraduation != null ? educationGraduation.YearOfGraduation : string.Empty;

        // Picks the option whose text equals the stored year; FirstOrUndefined covers a miss, such
        // as an empty year or one outside the 100-year list.
        this.YearOfGraduation.Init(YearOfGraduation.DataSource.FirstOrUndefined(x => x.ToLocalizedString().Equals(year)));
    }

    /// <summary>
    /// Order matters: profile and type must be set before InitEducation reads them.
    /// </summary>
    public void Initialize(InitParameters parameters)
    {
        profile = parameters.Profile;
        educationType = parameters.EducationType;
        InitEducation();
    }

    /// <summary>
    /// Untyped entry point; anything but InitParameters fails the cast, and null fails when
    /// parameters.Profile is read.
    /// </summary>
    public void Initialize( object parameters)
    {
        Initialize((InitParameters)parameters);
    }

    public Infrastructure.Analytics.Screen GetScreenInfo()
    {
        return new Infrastructure.Analytics.Screen
        {
            Name = Infrastructure.Resources.Analytics.ProfileEditEducation,
        };
    }

    /// <summary>
    /// Argument for Initialize: the profile to edit and which of its education types this modal
    /// handles.
    /// </summary>
    public class InitParameters
    {
        public UserInfo Profile { get; set; }
        public EducationType EducationType { get; set; }
    }
}
