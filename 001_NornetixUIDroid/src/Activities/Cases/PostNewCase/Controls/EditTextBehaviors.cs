using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Text;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Logging;
using Container = Nornetix.CrossCutting.ObjectFactory;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// The bindings every text input of the post-new-case form shares with its string field.
/// </summary>
public static class EditTextBehaviors
{
    /// <summary>
    /// The field's value shows in the input; what the user types is set on the field (cut to
    /// maxLength when one is given), and the field is validated when the input loses focus.
    /// </summary>
    public static void SyncText(FieldViewModel<string> viewModel, EditText input, CompositeDisposable subscriptions, int maxLength = 0)
    {
        var logger = Container.Instance.Get<ILogger>();

        viewModel.Value
            .Where(value => (value ?? string.Empty) != input.Text)
            .Subscribe(value => input.Text = value ?? string.Empty)
            .InScopeOf(subscriptions);

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = input.Text;
            if (maxLength > 0 && text.Length > maxLength)
            {
                input.Text = text.Substring(0, maxLength);
                return;
            }

            if (text != viewModel.CurrentValue)
                viewModel.Set(text);
        }

        void OnFocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
                return;

            viewModel.ValidateManually();
            logger.Debug($"{viewModel.Title}: Ended editing.");
        }

        input.TextChanged += OnTextChanged;
        input.FocusChange += OnFocusChange;
        subscriptions.Add(Disposable.Create(() =>
        {
            input.TextChanged -= OnTextChanged;
            input.FocusChange -= OnFocusChange;
        }));
    }

    /// <summary>
    /// A field with the numbers keyboard style gets a numeric input.
    /// </summary>
    public static void SetKeyboard(FieldViewModel<string> viewModel, EditText input)
    {
        if (viewModel is EditTextFieldViewModel { KeyboardStyle: KeyboardStyle.Numbers })
            input.InputType = InputTypes.ClassNumber;
    }

    /// <summary>
    /// The content style for the text, the placeholder's title colour for the hint.
    /// </summary>
    public static void ApplyTextStyle(EditText input, LabelWithPlaceholderStyle style)
    {
        input.SetTextColor(style.Content.TextColor.AndroidColor());
        input.SetTextSize(Android.Util.ComplexUnitType.Dip, style.Content.FontSize);
        input.SetHintTextColor(style.Placeholder.Title.TextColor.AndroidColor());
    }

    public static void BindEnabled(FieldViewModel viewModel, EditText input, CompositeDisposable subscriptions)
    {
        viewModel.Enabled
            .Subscribe(enabled => input.Enabled = enabled)
            .InScopeOf(subscriptions);
    }
}
