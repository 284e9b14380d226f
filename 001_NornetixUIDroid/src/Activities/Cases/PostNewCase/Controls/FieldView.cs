/*
 * Lays out a form field's box in a FrameLayout with three parts: a content view, a 48dp icon
 * pinned left or right, and margins that keep the content clear of the icon. Each setter re-runs
 * the placement it affects, so SetIcon, SetIconPosition and SetContent can be called in any order.
 * BindWith ties the box to a field's validity and visibility.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// The framed box of a form field: its content (an input or a label), an optional icon at one
/// side, the field's style, and a red border while the bound field is invalid.
/// </summary>
public class FieldView : FrameLayout
{
    protected static readonly int PickerIcon = Resource.Drawable.ic_calendar;
    protected static readonly int DropDownIcon = Resource.Drawable.ic_arrow_down;

    private readonly AppCompatImageView icon;
    private Alignment iconPosition = Alignment.Right;
    private View content;
    /// <summary>
    /// The last style given to SetStyle. BindWith passes it to the red-border binding, so SetStyle
    /// must come before BindWith.
    /// </summary>
    private ViewStyle style = new();

    public FieldView(Context context) : this(context, null)
    {
    }

    public FieldView(Context context, IAttributeSet attrs) : base(context.SelfOrCurrent(), attrs)
    {
        icon = new AppCompatImageView(Context) { Visibility = ViewStates.Gone };
        icon.SetScaleType(ImageView.ScaleType.Center);
        // The icon starts Gone, so PlaceContent adds no margin until SetIcon makes it visible.
        PlaceIcon();
    }

    public FieldView SetStyle(ViewStyle style)
    {
        this.style = style;
        this.ApplyStyle(style);
        return this;
    }

    public FieldView SetIcon(int resource)
    {
        icon.SetImageResource(resource);
        icon.Visibility = ViewStates.Visible;
        PlaceContent();
        return this;
    }

    public FieldView SetIconPosition(Alignment position)
    {
        iconPosition = position;
        PlaceIcon();
        PlaceContent();
        return this;
    }

    public FieldView SetContent(View view, Func<FrameLayoutParameters.IFrameLayoutWidth, FrameLayoutParameters> parameters = null)
    {
        if (content != null)
            RemoveView(content);

        content = view;
        // The default stretches the content across the box and centres it vertically. Any earlier
        // content was removed above, so the box holds at most one content view.
        view.AddInto(this, parameters ?? (x => x.WidthOfParent().HeightOfSelf().Gravity(GravityFlags.CenterVertical)));
        PlaceContent();
        return this;
    }

    public FieldView BindWith(FieldViewModel viewModel, CompositeDisposable subscriptions)
    {
        viewModel.IsInvalid
            .MakeRedBorderIfValidationFailed(this, style)
            .InScopeOf(subscriptions);
        // Gone, not Invisible, so a hidden field also gives up its space in the form.
        viewModel.Visible
            .Subscribe(visible => Visibility = visible ? ViewStates.Visible : ViewStates.Gone)
            .InScopeOf(subscriptions);
        return this;
    }

    /// <summary>
    /// Runs the action on each tap of the icon (and of the box itself, whose content is a label).
    /// </summary>
    public IDisposable BindIcon(Action action)
    {
        // Taps on the icon and on the box come out of one stream. The caller owns the returned
        // subscription and must dispose it.
        return icon.ObserveClick()
            .Merge(this.ObserveClick())
            .Subscribe(_ => action());
    }

    private void PlaceIcon()
    {
        if (icon.Parent != null)
            RemoveView(icon);

        var gravity = iconPosition == Alignment.Left ? GravityFlags.Left : GravityFlags.Right;
        // The icon is removed and added again so it gets new layout parameters. Being added last,
        // it stays the top child, and FrameLayout draws it above the content.
        icon.AddInto(this, x => x.Width(48.Dp()).Height(48.Dp()).Gravity(gravity | GravityFlags.CenterVertical));
    }

    /// <summary>
    /// Keeps the content clear of the icon's side.
    /// </summary>
    private void PlaceContent()
    {
        // Content not yet set, or without margin parameters, is left as is.
        if (content?.LayoutParameters is not MarginLayoutParams margins)
            return;

        // Example: a visible icon on the right gives RightMargin 48dp in pixels and LeftMargin 0.
        // A hidden icon gives 0 on both sides.
        var iconWidth = icon.Visibility == ViewStates.Visible ? 48.Dp().Px : 0;
        margins.LeftMargin = iconPosition == Alignment.Left ? iconWidth : 0;
        margins.RightMargin = iconPosition == Alignment.Left ? 0 : iconWidth;
        content.LayoutParameters = margins;
    }
}
