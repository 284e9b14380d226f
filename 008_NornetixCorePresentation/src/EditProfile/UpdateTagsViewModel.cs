/*
 * Modal screen for editing the user's clinical expertise tags. Initialize stores the profile and
 * loads its expertise into Tags. The update command sends the tag texts to the API and then copies
 * them onto the profile. After that it broadcasts TagsHasBeenUpdatedMessage and closes the modal,
 * while IsBusy is held true for the duration of the request.
 */
namespace Nornetix.Core.Presentation.EditProfile;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Analytics;
using Cases.PostNewCase;
using Cases.PostNewCase.Models;
using static Nornetix.Core.BusinessLogic.App;
using Core.Data.Users;
using Core.Infrastructure.Analytics;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Data.SimpleList;
using Microsoft.Toolkit.Mvvm.ComponentModel;

public class UpdateTagsViewModel : ReactiveViewModel, IScreen, ITrackable, IHasInitializer<UserInfo>, IHasInitializer, IModalViewModel
{
    private readonly INavigationService navigation;
    private readonly IApiService api;
    private readonly IMessenger messenger;
    
    public IAsyncOperation Load { get; }

    public bool IsLoaded { get; private set; }

    public ICommand UpdateClinicalSpecialities { get; }

    public ICommand Close { get; }

    public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }
    /// <summary>
    /// Does nothing when no modal handle has been assigned.
    /// </summary>
    public void CloseModel() => ModalHandle?.Close();

    public UpdateTagsViewModel(
        INavigationService navigation,
        IApiService api,
        IMessenger messenger
    )
    {
        this.navigation = navigation;
        this.api = api;
        this.messenger = messenger;
        
        UpdateClinicalSpecialities = new RelayCommand(ExecuteUpdateClinicalSpecialties);
        Close = new RelayCommand(CloseModel);
    }

    private UserInfo profile;
    public UserInfo Profile => profile;

    private bool isBusy;

    public bool IsBusy
    {
        get => isBusy;
        set => this.SetAndRaiseIfChanged(ref isBusy, value);
    }

    /// <summary>
    /// The factory gives each newly added tag entry an empty TagViewModel.
    /// </summary>
    public TagCollectionViewModel Tags { get; } = new(() => new CollectionItem<ILocalizable>()
    {
        Value = new TagViewModel(string.Empty)
    });
    
    /// <summary>
    /// The update message is sent and the modal closes only after success; errors reach
    /// ExceptionHandler without showing a dialog flag.
    /// </summary>
    private void ExecuteUpdateClinicalSpecialties()
    {
        // Finally runs after either the success or the error handler, so IsBusy returns to false
        // on both outcomes.
        IsBusy = true;
        UpdateClinicalSpecialitiesAsync()
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Finally(() =>
            {
                IsBusy = false;
            })
            .Subscribe(_ =>
                {
                    messenger.Send(new TagsHasBeenUpdatedMessage { Profile = Profile });
                    CloseModel();
                },
                e => ExceptionHandler.Handle(e, false)
            );
    }

    private async Task UpdateClinicalSpecialitiesAsync()
    {
        // Expertise on the shared profile is replaced only after the request succeeded.
        await api.Users.UpdateClinicalSpecialities(Tags.Select(t => t.ToLocalizedString()).ToList(), CancellationToken.None);
        // The profile is the same UserInfo passed to Initialize, so the caller's object sees the
        // new expertise, and the message below carries it.
        Profile.UserProfileInfo.Expertise = Tags.Select(t => t.ToLocalizedString()).ToArray();
    }

    public void InitTags()
    {
        // Null expertise gives an empty tag list; otherwise each stored string becomes one
        // TagViewModel.
        Tags.Init(profile.UserProfileInfo.Expertise != null
            ? profile.UserProfileInfo.Expertise.Select(t => (ILocalizable)new TagViewModel(t)).ToList()
            : new List<ILocalizable>());
    }

    /// <summary>
    /// Must run before the update command, since both InitTags and the profile update dereference
    /// profile.
    /// </summary>
    public void Initialize(UserInfo parameters)
    {
        profile = parameters;
        InitTags();
    }

    /// <summary>
    /// The cast throws for any non-null argument that is not a UserInfo.
    /// </summary>
    public void Initialize(object parameters) => Initialize((UserInfo) parameters);

    /// <summary>
    /// Names this screen for analytics tracking.
    /// </summary>
    public Screen GetScreenInfo() => new()
    {
        Name = Nornetix.Core.Infrastructure.Resources.Analytics.ProfileEditClinicalExpertise,
    };
}
