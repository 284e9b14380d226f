/*
 * Builds a dark blue horizontal bar in three parts: a fixed 50dp left slot with a white caret
 * icon, a weighted middle area that centers an all-caps label beside a count badge, and a fixed
 * 50dp right slot with a white paste icon. The view only lays these out. Outside code reaches the
 * paste icon and badge through two properties and turns the caret through two methods.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Nornetix.UI.Droid.Extensions;
using LayoutParameters;
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Helpers;

using _Resources = Resource;
using Nornetix.Core.Presentation.Common.Styles;

using AndroidX.AppCompat.Widget;

public class ClipboardView:LinearLayout
{
    // Root view : Orientation.Horizontal

    private readonly AppCompatTextView count;
    private readonly AppCompatImageView arrow;
    private readonly AppCompatImageView importButton;
	
    public ClipboardView(Context context):base(context)
    {
        this.Background = new ColorDrawable(ColorGuide.DarkBlue.AndroidColor());

        var arrowContainer = new LinearLayout(context);
        arrowContainer.SetGravity(GravityFlags.Left);
        // Fixing this slot at 50dp, like the right slot, leaves all the remaining width for the
        // weighted middle container.
        arrowContainer.AddInto(this, x => x.Width(50.Dp()).HeightOfParent());

        new AppCompatImageView(context).As(out arrow).Make(x =>
        {
            x.SetColorFilter(Android.Graphics.Color.White);
            x.SetImageResource(_Resources.Drawable.caret_up_solid);
        }).AddInto(arrowContainer, x => x.WidthOfSelf().HeightOfSelf().Gravity(GravityFlags.CenterVertical)
            .MarginLeft(10.Dp()));

        var textContainer = new LinearLayout(context);
        textContainer.SetGravity(GravityFlags.Center);
        // Weight 1 makes this container absorb the width the two 50dp side slots leave, so the
        // label and badge stay centered between them.
        textContainer.AddInto(this, x => x.WidthOfParent().HeightOfParent().Weight(1));

        new AppCompatTextView(context) { TextSize = 16 }.Make(x =>
        {
            x.SetAllCaps(true);
            x.SetTextColor(ColorGuide.White.AndroidColor());
            x.Text = "import clipboard";
        }).AddInto(textContainer, x => x.WidthOfSelf().HeightOfSelf().Gravity(GravityFlags.CenterVertical));

        // The badge text starts as "0" and is replaced by outside code through Count.
        new AppCompatTextView(context) { TextSize = 16 }.As(out count).Make(x =>
        {
            x.Background = new ColorDrawable("#94B2E1".ToColor().AndroidColor());
            x.SetTextColor(ColorGuide.White.AndroidColor());
            x.Text = "0";
            // Dp values are turned into pixels because SetPadding takes raw pixels.
            x.SetPadding(5.Dp().Px, 2.Dp().Px, 5.Dp().Px, 2.Dp().Px);
        }).AddInto(textContainer, x => x.WidthOfSelf().HeightOfSelf().Gravity(GravityFlags.CenterVertical)
            .MarginRight(5.Dp()).MarginLeft(10.Dp()));

        var importButtonContainer = new LinearLayout(context);
        importButtonContainer.SetGravity(GravityFlags.Right);
        importButtonContainer.AddInto(this, x => x.Width(50.Dp()).HeightOfParent());

        new AppCompatImageView(context).As(out importButton).Make(x =>
        {
            x.SetColorFilter(Android.Graphics.Color.White);
            x.SetImageResource(_Resources.Drawable.paste_solid);
            x.SetPaddingRight(12.Dp().Px);
        }).AddInto(importButtonContainer, x => x.WidthOfSelf().HeightOfSelf().Gravity(GravityFlags.CenterVertical));
    }

    /// <summary>
    /// Only these two children are exposed, so outside code can attach behavior to the icon and
    /// update the badge.
    /// </summary>
    public AppCompatImageView ImportButton => this.importButton;
    public AppCompatTextView Count => this.count;

    /// <summary>
    /// Rotation is absolute, not cumulative, so calling either method repeatedly leaves the caret
    /// in the same position.
    /// </summary>
    public void MakeArrowUp()
    {
        // 180 flips the caret from the way its drawable is drawn.
        this.arrow.Rotation = 180;
    }

    public void MakeArrowDown()
    {
        // 0 restores the drawable's own orientation.
        this.arrow.Rotation = 0;
    }
}
