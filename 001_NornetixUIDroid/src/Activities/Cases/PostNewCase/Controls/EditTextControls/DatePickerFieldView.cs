/*
 * Builds a form field that shows a nullable date through an inner label-with-placeholder view,
 * framed by the FieldView base with a picker icon on the chosen side. Binding happens in two
 * steps: the base binds the field view model, then the inner view binds to the same model,
 * subscriptions and fragment manager.
 */
using Android.Content;
using Android.Views;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.DatePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;
using System;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;

public class DatePickerFieldView : FieldView
{
    readonly LabelWithPlaceholderView inner;

    public DatePickerFieldView(Context context, LabelWithPlaceholderStyle style = null, Alignment iconAlignment = Alignment.Right) : base(context)
    {
        // Falls back to the date style when none is given. The same style object then styles both
        // the frame and the inner view, so the two always match.
        style ??= LabelWithPlaceholderStyle.Date;

        SetStyle(style);
        SetIconPosition(iconAlignment);
        SetIcon(PickerIcon);

        SetContent(
            inner = new LabelWithPlaceholderView(context)
                .WithStyle(style),
            x => x
                .WidthOfParent()
                .Height(48.Dp())
                .Gravity(GravityFlags.CenterVertical));
    }

    public DatePickerFieldView BindWith(FieldViewModel<DateTime?> vm, CompositeDisposable subscriptions, FragmentManager fragmentManager)
    {
        BindWith(vm, subscriptions);
        inner.BindWith(vm, subscriptions, fragmentManager);

        return this;
    }
}
