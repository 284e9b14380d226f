using Android.Content;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A text input that can offer the field's suggested value (see
/// DisplaySuggestedValueWhenFocusReceived); the view around it binds the value itself.
/// </summary>
public class EditTextWithAutocompleteView : AppCompatEditText, IBindable<EditTextWithAutocompleteView, EditTextFieldViewModel>
{
    public EditTextWithAutocompleteView(Context context) : base(context.SelfOrCurrent())
    {
    }

    public BehaviorSet<EditTextFieldViewModel, EditTextWithAutocompleteView> BehaviorFor(EditTextFieldViewModel viewModel) =>
        new(viewModel, this);
}
