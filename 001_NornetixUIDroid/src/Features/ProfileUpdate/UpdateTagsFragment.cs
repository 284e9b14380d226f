/*
 * Builds the clinical expertise editor on the ProfileEditorFragment base. It shows a TagsListView
 * bound to the view model's Tags, one text box, and Add and Delete buttons that change Tags using
 * the box's text. Save runs UpdateClinicalSpecialities under its own caption. Both buttons clear
 * the box after every tap, whether or not the list changed.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using Button = Android.Widget.Button;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.EditProfile;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.ProfileUpdate;

/// <summary>
/// The clinical expertise editor: the tags, a tag's text with Add and Remove, and Save Tags.
/// </summary>
[NavigatableFragment(typeof(UpdateTagsViewModel))]
[KeepModelAlive]
public class UpdateTagsFragment : ProfileEditorFragment<UpdateTagsViewModel>
{
    protected override string EditorTitle => Localizer.Localize("EditClinicalExpertise");

    protected override ICommand Close => ViewModel.Close;

    protected override ICommand Save => ViewModel.UpdateClinicalSpecialities;

    /// <summary>
    /// Replaces the base class's default Save caption.
    /// </summary>
    protected override string SaveTitle => Localizer.Localize("SaveTagsChanges");

    protected override IEnumerable<View> Fields()
    {
        yield return new TagsListView(Context).BindWith(ViewModel.Tags, Subscriptions);
        var tag = new EditText(Context) { Hint = Localizer.Localize("ClinicalSpecialties") };
        yield return tag;
        var add = new Button(Context) { Text = Localizer.Localize("Add") };
        add.Click += (sender, args) =>
        {
            // Blank or whitespace-only text adds nothing. Otherwise the tag is added trimmed, so "
            // Cardiology " becomes "Cardiology".
            if (!string.IsNullOrWhiteSpace(tag.Text))
                ViewModel.Tags.Add(new TagViewModel(tag.Text.Trim()), true);
            tag.Text = string.Empty;
        };
        yield return add;
        var remove = new Button(Context) { Text = Localizer.Localize("Delete") };
        // A tag matches when its localized text equals the trimmed box text exactly, with case
        // counting. Text that matches no tag only clears the box.
        remove.Click += (sender, args) =>
        {
            // The model's Remove takes a listed tag only (another one throws).
            if (ViewModel.Tags.Any(x => x.ToLocalizedString() == tag.Text.Trim()))
                ViewModel.Tags.Remove(tag.Text.Trim());
            tag.Text = string.Empty;
        };
        yield return remove;
    }
}
