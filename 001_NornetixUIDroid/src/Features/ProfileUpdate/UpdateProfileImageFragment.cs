using System.Collections.Generic;
using System.Windows.Input;
using Android.Views;
using AndroidX.AppCompat.App;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// The profile photo's (or practice logo's) editor: the image picker and Save (Select for the
/// logo).
/// </summary>
[NavigatableFragment(typeof(UpdateProfileImageViewModel))]
[KeepModelAlive]
public class UpdateProfileImageFragment : ProfileEditorFragment<UpdateProfileImageViewModel>
{
    protected override string EditorTitle => Localizer.Localize("EditImage");

    protected override ICommand Close => ViewModel.Close;

    protected override ICommand Save => ViewModel.UpdateImage;

    protected override string SaveTitle => ViewModel.MainActionTitle;

    protected override IEnumerable<View> Fields()
    {
        // The picker starts its picks on the hosting activity, which reports the results.
        var host = (IReactiveActivity)Activity;
        yield return new ImagePickerView((AppCompatActivity)Activity, host.PickingResults, host.GrantingPermissionsResults, Subscriptions)
            .BindWith(ViewModel.ImagePicker, Subscriptions);
    }
}
