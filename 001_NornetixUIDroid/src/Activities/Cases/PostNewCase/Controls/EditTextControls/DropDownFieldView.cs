/*
 * Builds dropdown form fields. DropDownFieldView frames a label-with-placeholder view with a
 * dropdown icon, and DropDownWithDescriptionView stacks a description above one. Binding wires the
 * base frame and the inner view to a select view model, then makes the icon open a dialog fragment
 * that holds a single-select board for that model. When that dialog is dismissing, focus moves
 * down to the next item. Every subscription made here is scoped to the caller's
 * CompositeDisposable, so disposing it releases them.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.DatePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;

public class DropDownFieldView : FieldView
{
    LabelWithPlaceholderView inner;

    /// <summary>
    /// Constructor used for layout inflation. It gets the dropdown style and a right-side icon
    /// through Initialize's defaults.
    /// </summary>
    public DropDownFieldView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Initialize(context);
    }

    public DropDownFieldView(Context context, LabelWithPlaceholderStyle style = null, Alignment iconAlignment = Alignment.Right) : base(context)
    {
        Initialize(context, style, iconAlignment);
    }

    /// <summary>
    /// Shared by both constructors so that inner is always set before BindWith or NoHint, which
    /// both dereference it.
    /// </summary>
    void Initialize(Context context, LabelWithPlaceholderStyle style = null, Alignment iconAlignment = Alignment.Right)
    {
        style ??= LabelWithPlaceholderStyle.Dropdown;

        SetStyle(style);
        SetIconPosition(iconAlignment);
        SetIcon(DropDownIcon);

        SetContent(
            inner = new LabelWithPlaceholderView(context).WithStyle(style),
            x => x.WidthOfParent().Height(48.Dp()).Gravity(GravityFlags.CenterVertical));
    }

    public DropDownFieldView BindWith<T>(SelectFieldViewModel<T> vm, CompositeDisposable subscriptions, FragmentManager fragmentManager)
    {
        BindWith(vm, subscriptions);
        inner.BindWith(vm, subscriptions, fragmentManager);

        // Each time the icon action runs, it builds a new dialog and a new dismissing
        // subscription, and all of them go into the same subscriptions.
        BindIcon(() =>
        {
            var dialog = new ViewDialogFragment(new SingleSelectBoard<T>(this.Context, vm, subscriptions));
            dialog.Dismissing
                .Subscribe(_ => { inner.MoveFocusToNextItem(FocusSearchDirection.Down); })
                .InScopeOf(subscriptions);
            dialog.Show(fragmentManager, "dropdown");
        })
        .InScopeOf(subscriptions);

        return this;
    }

    public DropDownFieldView NoHint()
    {
        inner.NoHint();
        return this;
    }
}

public class DropDownWithDescriptionView<T> : LinearLayout
{
    public DropDownWithDescriptionView(Context context, SelectFieldViewModel<T> vm, FormItemStyle descriptionStyle, LabelWithPlaceholderStyle dropDownStyle, CompositeDisposable subscriptions) : base(context)
    {
        Orientation = Android.Widget.Orientation.Vertical;

        new FieldDescriptionView(context, vm, subscriptions)
            .WithStyle(descriptionStyle)
            .AddInto(this, x => x.WidthOfParent().HeightOfSelf());

        // The fragment manager is null when the context is not a FragmentActivity, and it is
        // passed on as is.
        new DropDownFieldView(context, dropDownStyle)
            .BindWith(vm, subscriptions, (context as FragmentActivity)?.SupportFragmentManager)
            .AddInto(this, x => x.WidthOfParent().HeightOfSelf().MarginTop(3.Dp()));
    }
}
