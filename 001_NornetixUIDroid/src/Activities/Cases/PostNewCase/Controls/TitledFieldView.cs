/*
 * A frame holding one vertically centred text view with 8 dp padding on every side; WithStyle and
 * BindWith return the view for chaining.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// A read-only field: a styled box with one line of text.
/// </summary>
public class TitledFieldView : FrameLayout
{
    private readonly AppCompatTextView title;

    public TitledFieldView(Context context) : base(context.SelfOrCurrent())
    {
        title = new AppCompatTextView(Context) { Gravity = GravityFlags.CenterVertical };
        title.SetPadding(8.Dp().Px, 8.Dp().Px, 8.Dp().Px, 8.Dp().Px);
        title.AddInto(this, x => x.WidthOfParent().HeightOfSelf().Gravity(GravityFlags.CenterVertical));
    }

    public TitledFieldView WithStyle(LabelStyle style)
    {
        // The whole style goes on the frame, and the text gets it without background, border and
        // corner radius, so the box is drawn once, by the frame.
        this.ApplyStyle((ViewStyle)style);
        title.ApplyStyle(style with { BackgroundColor = null, BorderColor = null, BorderWidth = null, CornerRadius = null });
        return this;
    }

    public TitledFieldView BindWith(string text)
    {
        // Only the text changes here; styling is left to WithStyle.
        title.Text = text;
        return this;
    }
}
