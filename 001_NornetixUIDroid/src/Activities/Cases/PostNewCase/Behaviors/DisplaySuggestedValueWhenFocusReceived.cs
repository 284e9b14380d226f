/*
 * Fills an empty autocomplete input with the field's suggested value when the input gains focus.
 * Removal of the focus handler is tied to the given subscriptions.
 */
using System.Reactive.Disposables;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;

/// <summary>
/// When the empty input receives focus, it offers the field's suggested value.
/// </summary>
public class DisplaySuggestedValueWhenFocusReceived : IBehavior<EditTextFieldViewModel, EditTextWithAutocompleteView>
{
    public void Apply(EditTextFieldViewModel viewModel, EditTextWithAutocompleteView view, CompositeDisposable subscriptions)
    {
        void OnFocus(object sender, View.FocusChangeEventArgs e)
        {
            // Text the user typed is never replaced, losing focus changes nothing, and a null or
            // empty suggestion leaves the input blank.
            if (e.HasFocus && string.IsNullOrEmpty(view.Text) && !string.IsNullOrEmpty(viewModel.SuggestedValue))
                view.Text = viewModel.SuggestedValue;
        }

        view.FocusChange += OnFocus;
        // Disposing the subscriptions detaches the handler from the view.
        subscriptions.Add(Disposable.Create(() => view.FocusChange -= OnFocus));
    }
}
