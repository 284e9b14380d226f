/*
 * Gives the shared ProfileEditorFragment base the education editor's parts. It supplies a
 * localized title, Close for closing and UpdateEducation for saving. The whole form is delegated
 * to one EducationEditView.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Android.Views;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// The editor of one kind of education (EducationEditView) and Save.
/// </summary>
[NavigatableFragment(typeof(UpdateEducationViewModel))]
[KeepModelAlive]
public class UpdateEducationFragment : ProfileEditorFragment<UpdateEducationViewModel>
{
    protected override string EditorTitle => Localizer.Localize("EditEducation");

    protected override ICommand Close => ViewModel.Close;

    protected override ICommand Save => ViewModel.UpdateEducation;

    protected override IEnumerable<View> Fields()
    {
        // This is the only field. It is handed the context, the host activity, the view model and
        // the fragment's Subscriptions, so its own subscriptions share the fragment's scope.
        yield return new EducationEditView(Context, Activity, ViewModel, Subscriptions);
    }
}
