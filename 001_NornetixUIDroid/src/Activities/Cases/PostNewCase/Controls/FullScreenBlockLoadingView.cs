/*
 * Overlays a translucent white panel with a centered, indeterminate spinner that keeps the screen
 * awake while it is shown. The parameterless constructor takes its context from
 * Utils.CurrentContext.Instance. The alpha defaults to 0.3 and is applied to white through
 * WithAlpha.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls {

    public class FullScreenBlockLoadingView : RelativeLayout {

        public FullScreenBlockLoadingView() : this(Utils.CurrentContext.Instance) {
        }

        public FullScreenBlockLoadingView(Context context, float alpha = 0.3f) : base(context) {

            // Clickable and Enabled are switched off, yet OnTouchEvent still returns true, so
            // touches on the overlay are consumed here.
            this.Clickable = false;
            this.Enabled = false;

            this.Background = new ColorDrawable(ColorGuide.White.WithAlpha(alpha).AndroidColor());

            new ProgressBar(this.Context) {
                KeepScreenOn = true,
                Indeterminate = true
            }.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().CenterInParent());
        }

        // Android.Widget.ProgressBar don't have its own TouchEvent, disable touch event relay process of it.
        public override bool OnTouchEvent(MotionEvent e) {
            return true;
        }
    }

}
