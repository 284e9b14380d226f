/*
 * Draws the question_solid drawable centred in a 32 by 32 dp box on a frame with a fixed
 * background colour. The colour is set on the frame itself, so it fills whatever space the parent
 * gives the frame.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Colors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Android.Widget;
using static Nornetix.UI.Droid.Helpers.DevicePointExtensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;

public class IconQView : FrameLayout
{
    public IconQView(Context context) : base(context)
    {
        var image = new AppCompatImageView(context)
        {
        };
        image.SetImageResource(Resource.Drawable.question_solid);
        // The Center scale type draws the drawable unscaled, so a drawable larger than 32 dp is
        // cropped rather than shrunk.
        image.SetScaleType(ImageView.ScaleType.Center);

        this.ApplyStyle(new ViewStyle()
        {
            BackgroundColor = Color.FromHexString("#82A1DB")
        });
        image.AddInto(this, x => x.Width(32.Dp()).Height(32.Dp()));
    }
}
