/*
 * Builds the field box for a poll question, with a single-line text input 48dp high as its
 * content. The box is styled and bound to the field before the input is added, so the red border
 * uses the given style. SetFocus moves focus into the input.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// The framed input of a poll's question, its title as hint.
/// </summary>
public class QuestionEditFieldView : FieldView, IFocusableLayout
{
    private readonly EditTextFieldView input;

    public QuestionEditFieldView(Context context, EditTextFieldViewModel viewModel, LabelWithPlaceholderStyle style, CompositeDisposable subscriptions) : base(context)
    {
        // SetStyle comes before BindWith because BindWith passes on the stored style for the red
        // border.
        SetStyle(style);
        BindWith(viewModel, subscriptions);
        SetContent(
            input = new EditTextFieldView(context)
                .WithStyle(style)
                .BindWith(viewModel, subscriptions),
            x => x.WidthOfParent().Height(48.Dp()).Gravity(GravityFlags.CenterVertical));
    }

    /// <summary>
    /// Focus goes to the inner input, not the box, so typing can start at once.
    /// </summary>
    public void SetFocus()
    {
        input.RequestFocus();
    }
}
