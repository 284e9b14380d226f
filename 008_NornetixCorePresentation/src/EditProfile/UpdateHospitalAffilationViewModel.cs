/*
 * Edits a user's hospital affiliations from a modal. Initialize stores the profile, and Search
 * asks the API for hospitals matching the four text fields and puts the result in Hospitals.
 * AddHospital sends the chosen hospital to the server, adds it to the stored profile and announces
 * the change. The message carries that same updated profile object. Initialize must run before a
 * hospital is added, since AddHospitalAsync reads Profile.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace Nornetix.Core.Presentation.EditProfile;

/// <summary>
/// Finds a hospital by country, state, city and name, and adds the chosen one to the profile's
/// affiliations; the other profile screens hear of it through HospitalHasBeenAddedMessage.
/// </summary>
public class UpdateHospitalAffilationViewModel : ReactiveViewModel, ITrackable, IHasInitializer<UserInfo>, IModalViewModel
{
    public ICommand AddHospital { get; }

    public ICommand Close { get; }

    public IAsyncOperation Search { get; }

    public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

    private readonly IApiService api;
    private readonly IMessenger messenger;

    private UserInfo profile;

    public UserInfo Profile => profile;

    private bool isBusy;

    public bool IsBusy
    {
        get => isBusy;
        set => this.SetAndRaiseIfChanged(ref isBusy, value);
    }

    private List<AffiliationInfo> hospitals = new();

    public List<AffiliationInfo> Hospitals
    {
        get => hospitals;
        private set => this.SetAndRaiseIfChanged(ref hospitals, value);
    }

    public EditTextFieldViewModel Country { get; } = new(string.Empty) { Title = Localizer.Localize("Country") };

    public EditTextFieldViewModel State { get; } = new(string.Empty) { Title = Localizer.Localize("State") };

    public EditTextFieldViewModel City { get; } = new(string.Empty) { Title = Localizer.Localize("City") };

    public EditTextFieldViewModel Query { get; } = new(string.Empty) { Title = Localizer.Localize("Search") };

    public UpdateHospitalAffilationViewModel(IApiService api, IMessenger messenger)
    {
        this.api = api;
        this.messenger = messenger;
        // A null result becomes an empty list, so Hospitals is never null after a search.
        Search = new AsyncOperation(async ct =>
            Hospitals = await api.Users.SearchHospitals(Country.CurrentValue, State.CurrentValue, City.CurrentValue, Query.CurrentValue, ct) ?? new List<AffiliationInfo>());
        AddHospital = new RelayCommand<AffiliationInfo>(ExecuteAddHospital, false);
        Close = new RelayCommand(CloseModel, false);
    }

    public void CloseModel()
    {
        this.ModalHandle?.Close();
    }

    private void ExecuteAddHospital(AffiliationInfo hospital)
    {
        // IsBusy is set before the call starts and cleared by Finally on both success and error.
        IsBusy = true;
        // ObserveOn puts the success and error handlers and the Finally on the UI scheduler, so
        // the message, the closing and the IsBusy reset happen there.
        AddHospitalAsync(hospital)
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Finally(() => IsBusy = false)
            .Subscribe(_ =>
            {
                // On success the message goes out before the modal closes. On failure the modal
                // stays open and the error goes to ExceptionHandler.
                messenger.Send(new HospitalHasBeenAddedMessage { Profile = this.Profile });
                CloseModel();
            }, e => ExceptionHandler.Handle(e));
    }

    /// <summary>
    /// The local list gains the hospital only after the server has taken it.
    /// </summary>
    private async Task AddHospitalAsync(AffiliationInfo hospital)
    {
        // With CancellationToken.None the request cannot be cancelled once it has started.
        await api.Users.AddHospital(hospital, CancellationToken.None);
        (Profile.UserProfileInfo.Affiliations ??= new List<AffiliationInfo>()).Add(hospital);
    }

    public void Initialize(UserInfo parameters)
    {
        // Only the reference is kept, and AddHospitalAsync later changes the affiliations on this
        // same object.
        profile = parameters;
    }

    public void Initialize(object parameters)
    {
        Initialize((UserInfo)parameters);
    }

    public Infrastructure.Analytics.Screen GetScreenInfo()
    {
        return new Infrastructure.Analytics.Screen
        {
            Name = Infrastructure.Resources.Analytics.ProfileEditIntro,
        };
    }
}
