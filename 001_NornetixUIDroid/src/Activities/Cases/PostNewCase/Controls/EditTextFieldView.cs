using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// Single-line text input of a string field: shows the field's value, sets what the user types,
/// shows the title as hint and a red border while the field is invalid.
/// </summary>
public class EditTextFieldView : AppCompatEditText, IBindable<EditTextFieldView, FieldViewModel<string>>
{
    private ViewStyle style = new();
    private FocusSearchDirection nextFocus = FocusSearchDirection.Down;

    public EditTextFieldView() : this(CurrentContext.Instance)
    {
    }

    public EditTextFieldView(Context context) : base(context.SelfOrCurrent())
    {
        SetSingleLine(true);
        SetPadding(8.Dp().Px, 0, 8.Dp().Px, 0);
        Background = null;
    }

    /// <summary>
    /// Font and text colour only: the frame around the input (a FieldView) draws the background.
    /// </summary>
    public EditTextFieldView WithStyle(LabelStyle style)
    {
        this.style = style;
        SetTextColor(style.TextColor.AndroidColor());
        SetTextSize(Android.Util.ComplexUnitType.Dip, style.FontSize);
        return this;
    }

    /// <summary>
    /// Font, text colour, background and border: for an input that stands without a frame.
    /// </summary>
    public EditTextFieldView WithStyle(LabelWithPlaceholderStyle style)
    {
        this.style = style;
        this.ApplyStyle(style);
        EditTextBehaviors.ApplyTextStyle(this, style);
        return this;
    }

    public EditTextFieldView WithFullStyle(LabelStyle style)
    {
        this.style = style;
        this.ApplyStyle(style);
        return this;
    }

    public EditTextFieldView NextFocusIs(FocusSearchDirection direction)
    {
        nextFocus = direction;
        ImeOptions = Android.Views.InputMethods.ImeAction.Next;
        return this;
    }

    public void MoveFocusToNextItem() => this.MoveFocusToNextItem(nextFocus);

    public EditTextFieldView BindWith(FieldViewModel<string> viewModel, CompositeDisposable subscriptions) =>
        BehaviorFor(viewModel).Apply(subscriptions);

    public EditTextFieldView BindHintWith(FieldViewModel viewModel, CompositeDisposable subscriptions)
    {
        Hint = viewModel.Title;
        return this;
    }

    public BehaviorSet<FieldViewModel<string>, EditTextFieldView> BehaviorFor(FieldViewModel<string> viewModel)
    {
        return new BehaviorSet<FieldViewModel<string>, EditTextFieldView>(viewModel, this)
            .With((vm, view, s) => EditTextBehaviors.SyncText(vm, view, s))
            .With((vm, view, s) => EditTextBehaviors.SetKeyboard(vm, view))
            .With((vm, view, s) => EditTextBehaviors.BindEnabled(vm, view, s))
            .With(new MakeRedBorderIfValidationFailed(style))
            .With(new TitleAsPlaceholder());
    }
}
