/*
 * Animates a view's layout height between two heights the caller gives, unlike the resize
 * animations, which read the start height from the view. Once the view's measured height equals
 * the target, frames stop changing the layout.
 */
using Android.Views;
using Android.Views.Animations;

namespace Nornetix.UI.Droid.Helpers.Anim
{
    public class SlideAnimation : Animation
    {
        private int mFromHeight;
        private int mToHeight;
        private View mView;

        public SlideAnimation(View view, int fromHeight, int toHeight)
        {
            mView = view;
            mFromHeight = fromHeight;
            mToHeight = toHeight;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation transformation)
        {
            // Height is the last laid-out height, not the value just written to LayoutParameters,
            // so a frame can run once more before the check notices the target.
            if (mView.Height != mToHeight)
            {
                // The cast comes after the product, so 0 to 250 at time 0.3 gives (int)75.0 = 75.
                var newHeight = (int)(mFromHeight + (mToHeight - mFromHeight) * interpolatedTime);

                mView.LayoutParameters.Height = newHeight;
                mView.RequestLayout();
            }
        }
        public override void Initialize(int width, int height, int parentWidth, int parentHeight)
        {
            base.Initialize(width, height, parentWidth, parentHeight);
        }

        public override bool WillChangeBounds()
        {
            return true;
        }
    }
}
