/*
 * Gives the shared ProfileEditorFragment base what the biography editor needs. It supplies a
 * localized title, the view model's Close command for closing and UpdateBiography for saving, and
 * a single text field built from the view model's Biography.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Android.Views;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// The biography editor: the biography's text and Save.
/// </summary>
[NavigatableFragment(typeof(UpdateBiographyViewModel))]
[KeepModelAlive]
public class UpdateBiographyFragment : ProfileEditorFragment<UpdateBiographyViewModel>
{
    protected override string EditorTitle => Localizer.Localize("EditBiography");

    protected override ICommand Close => ViewModel.Close;

    protected override ICommand Save => ViewModel.UpdateBiography;

    protected override IEnumerable<View> Fields()
    {
        // The form's only field. The sequence ends after this one item.
        yield return Text(ViewModel.Biography);
    }
}
