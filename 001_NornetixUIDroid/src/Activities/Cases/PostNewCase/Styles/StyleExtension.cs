/*
 * Turns the platform-neutral style objects into Android view settings. Every overload first
 * applies the ViewStyle part as a BackgroundDrawable and then sets the text colour and size.
 * Labels and buttons also get a bold or normal default typeface through ApplyFont, while text
 * inputs keep their typeface.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

/// <summary>
/// Applies the shared presentation styles to Android views: background, border and corners for
/// every view, font and text colour for labels, buttons and text inputs.
/// </summary>
public static class StyleExtension
{
    public static T ApplyStyle<T>(this T view, ViewStyle style) where T : View
    {
        // With none of the four set, the view keeps whatever background it had. Once any one is
        // set, missing colours become transparent and missing sizes become 0, so a style with only
        // CornerRadius 8 gives a transparent, borderless drawable rounded by 8.Dp().
        if (style.BackgroundColor == null && style.BorderColor == null && style.BorderWidth == null && style.CornerRadius == null)
            return view;

        view.Background = new BackgroundDrawable
        {
            BackgroundColor = style.BackgroundColor?.AndroidColor() ?? Color.Transparent,
            BorderColor = style.BorderColor?.AndroidColor() ?? Color.Transparent,
            BorderWidth = (style.BorderWidth ?? 0).Dp(),
            CornerRadius = (style.CornerRadius ?? 0).Dp()
        };
        return view;
    }

    public static T ApplyStyle<T>(this T view, LabelStyle style) where T : TextView
    {
        ApplyStyle(view, (ViewStyle)style);
        view.SetTextColor(style.TextColor.AndroidColor());
        return ApplyFont(view, style.FontSize, style.Weight);
    }

    public static T ApplyStyle<T>(this T view, ButtonStyle style) where T : TextView
    {
        ApplyStyle(view, (ViewStyle)style);
        // FontColor is optional for buttons, so without it the button's current text colour stays.
        if (style.FontColor is { } fontColor)
            view.SetTextColor(fontColor.AndroidColor());
        return ApplyFont(view, style.FontSize, style.Weight);
    }

    public static T ApplyStyle<T>(this T view, TextEditStyle style) where T : TextView
    {
        ApplyStyle(view, (ViewStyle)style);
        view.SetTextColor(style.TextColor.AndroidColor());
        view.SetTextSize(ComplexUnitType.Dip, style.FontSize);
        return view;
    }

    private static T ApplyFont<T>(T view, int fontSize, Weight weight) where T : TextView
    {
        // Dip units keep the size in device-independent pixels; unlike Sp, they don't follow the
        // user's font scale.
        view.SetTextSize(ComplexUnitType.Dip, fontSize);
        view.SetTypeface(Typeface.Default, weight == Weight.Bold ? TypefaceStyle.Bold : TypefaceStyle.Normal);
        return view;
    }
}
