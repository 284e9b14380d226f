using Android.Graphics;
using Android.Graphics.Drawables;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

public static class StyleDrawableExtension
{
    /// <summary>
    /// The background, border and corners of the style as a drawable of their own.
    /// </summary>
    public static Drawable ExtractDrawable(this ViewStyle style) => new BackgroundDrawable
    {
        BackgroundColor = style.BackgroundColor?.AndroidColor() ?? Color.Transparent,
        BorderColor = style.BorderColor?.AndroidColor() ?? Color.Transparent,
        BorderWidth = (style.BorderWidth ?? 0).Dp(),
        CornerRadius = (style.CornerRadius ?? 0).Dp()
    };
}
