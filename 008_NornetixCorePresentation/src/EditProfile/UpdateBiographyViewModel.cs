/*
 * Edits one user's biography in a modal. Initialize must run first: it keeps the given UserInfo
 * and seeds the Biography text field with the stored text. The UpdateBiography command sends the
 * field's text to the API and, on success, copies it into the kept profile. Then, on the UI
 * scheduler, it broadcasts BioHasBeenUpdatedMessage with that profile and closes the modal through
 * ModalHandle. Failures go to ExceptionHandler and leave the modal open.
 */
using System;
using System.Reactive;
using System.Windows.Input;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Nornetix.Core.Presentation.EditProfile;

public class UpdateBiographyViewModel : ReactiveViewModel, ITrackable, IHasInitializer<UserInfo>, IModalViewModel
{
    public IAsyncOperation Load { get; }

    public bool IsLoaded { get; private set; }

    public ICommand UpdateBiography { get; }

    public ICommand Close { get; }

    public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

    private readonly INavigationService navigation;
    private readonly IApiService api;
    private readonly IMessenger messenger;

    private UserInfo profile;

    public UserInfo Profile => profile;

    private bool isBusy;

    /// <summary>
    /// Bound busy flag; change notification is raised only when the value actually changes.
    /// </summary>
    public bool IsBusy
    {
        get => isBusy;
        set => this.SetAndRaiseIfChanged(ref isBusy, value);
    }

    UserBasicDataDictionaries dataDictionaries;

    public EditTextFieldViewModel Biography { get; set; } = new(string.Empty)
    {
        Title = Localizer.Localize(nameof(Biography))
    };

    /// <summary>
    /// Does nothing when no ModalHandle has been assigned.
    /// </summary>
    public void CloseModel()
    {
        this.ModalHandle?.Close();
    }

    public UpdateBiographyViewModel(INavigationService navigation, IApiService api, IMessenger messenger)
    {
        this.navigation = navigation;
        this.api = api;
        this.messenger = messenger;
        UpdateBiography = new RelayCommand(ExecuteUpdateBiography, false);
        Close = new RelayCommand(CloseModel, false);
    }

    /// <summary>
    /// The Task becomes a one-item observable so the continuation runs on Schedulers.UI; Finally
    /// clears IsBusy after either outcome.
    /// </summary>
    private void ExecuteUpdateBiography()
    {
        IsBusy = true;
        UpdateBiographyAsync()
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
                                 // Reached only after both the API call and the local copy
                                 // succeeded, so receivers see the new text in Profile.
                                 messenger.Send(new BioHasBeenUpdatedMessage
                                                     {
                                                         Profile = this.Profile,
                                                     }
                                 );
                                 CloseModel();
                             }, e =>
                                    {
                                        ExceptionHandler.Handle(e);
                                    }
            );
    }

    private async Task UpdateBiographyAsync()
    {
        // The local profile is updated only after the API call succeeded.
        await api.Users.UpdateBiography( Biography.CurrentValue , new System.Threading.CancellationToken() );
        Profile.UserProfileInfo.Biography = Biography.CurrentValue;
    }

    /// <summary>
    /// A null stored biography becomes an empty string, so the field never starts from null;
    /// calling this before profile is set throws.
    /// </summary>
    public void InitBiography()
    {
        Biography.Init(profile.UserProfileInfo.Biography ?? string.Empty);
    }

    public void Initialize(UserInfo parameters)
    {
        profile = parameters;
        InitBiography();
    }

    /// <summary>
    /// Untyped entry point; a non-UserInfo argument fails the cast with InvalidCastException, and
    /// null fails later when InitBiography reads the profile.
    /// </summary>
    public void Initialize( object parameters)
    {
        Initialize((UserInfo)parameters);
    }

    public Infrastructure.Analytics.Screen GetScreenInfo()
    {
        return new Infrastructure.Analytics.Screen
        {
            Name = Infrastructure.Resources.Analytics.ProfileEditBiography,
        };
    }
}
