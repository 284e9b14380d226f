using System.Collections.Generic;
using System.Windows.Input;
using Android.Views;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// The editor of one social media link: the profile's link, the user name, and Save.
/// </summary>
[NavigatableFragment(typeof(UpdateSocialMediaViewModel))]
[KeepModelAlive]
public class UpdateSocialMediaFragment : ProfileEditorFragment<UpdateSocialMediaViewModel>
{
    protected override string EditorTitle => Localizer.Localize("EditSocialMedia");

    protected override ICommand Close => ViewModel.Close;

    protected override ICommand Save => ViewModel.SaveSocialMediaLink;

    protected override IEnumerable<View> Fields()
    {
        yield return Text(ViewModel.ProfileLink);
        yield return Text(ViewModel.Username);
    }
}
