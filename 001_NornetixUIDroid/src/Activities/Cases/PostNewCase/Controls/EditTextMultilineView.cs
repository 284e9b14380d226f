/*
 * Wraps an EditText in a styled frame and binds it to a string field. The bindings cover text,
 * enabled state, a red border on failed validation, and the title as hint. Call WithStyle before
 * BehaviorFor: BehaviorFor reads the style field when it is built, so the border behavior gets
 * whatever style was set at that moment.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// Multi-line text input of a string field in a framed box; the input may be given (e.g. one with
/// autocomplete). minimumHeightDp sets the box's least height (the third argument, as callers that
/// pass it unnamed mean it); maxLength, given by name, cuts what the user types.
/// </summary>
public class EditTextMultilineView : FrameLayout, IBindable<EditTextMultilineView, FieldViewModel<string>>
{
    private readonly int maxLength;
    private ViewStyle style = new();

    public EditTextMultilineView(Context context, EditText input = null, int minimumHeightDp = 0, int maxLength = 0) : base(context.SelfOrCurrent())
    {
        this.maxLength = maxLength;
        Input = input ?? new AppCompatEditText(Context);
        // The input's own background is cleared so that only the frame's background and border are
        // drawn. Top-start gravity makes text begin at the top-left of a tall box instead of its
        // vertical centre.
        Input.Background = null;
        Input.Gravity = GravityFlags.Top | GravityFlags.Start;
        Input.SetPadding(8.Dp().Px, 8.Dp().Px, 8.Dp().Px, 8.Dp().Px);
        // With the default 0 no minimum height is set, and the box follows its content. For
        // example, 120 gives a box at least 120dp tall.
        if (minimumHeightDp > 0)
            Input.SetMinimumHeight(minimumHeightDp.Dp().Px);
        Input.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
    }

    public EditText Input { get; }

    public EditTextMultilineView WithStyle(FormItemStyle<LabelStyle> style)
    {
        this.style = style.Input;
        this.ApplyStyle(style.Input);
        // The frame takes the whole input style. The inner input gets a copy with background,
        // border and corner radius cleared, so those are drawn once, on the frame, not twice.
        Input.ApplyStyle(style.Input with { BackgroundColor = null, BorderColor = null, BorderWidth = null, CornerRadius = null });
        return this;
    }

    public EditTextMultilineView WithStyle(LabelWithPlaceholderStyle style)
    {
        this.style = style;
        this.ApplyStyle(style);
        EditTextBehaviors.ApplyTextStyle(Input, style);
        return this;
    }

    /// <summary>
    /// The behaviors work on Input, except the red border, which gets the style stored by the last
    /// WithStyle. maxLength is passed as given to the text sync.
    /// </summary>
    public BehaviorSet<FieldViewModel<string>, EditTextMultilineView> BehaviorFor(FieldViewModel<string> viewModel)
    {
        return new BehaviorSet<FieldViewModel<string>, EditTextMultilineView>(viewModel, this)
            .With((vm, view, s) => EditTextBehaviors.SyncText(vm, view.Input, s, maxLength))
            .With((vm, view, s) => EditTextBehaviors.BindEnabled(vm, view.Input, s))
            .With(new MakeRedBorderIfValidationFailed(style))
            .With(new TitleAsPlaceholder());
    }
}
