/*
 * Animates a view's layout height in a straight line from its height when the animation is built
 * to a target height, setting LayoutParameters and requesting a layout on every frame.
 */
using Android.Views;
using Android.Views.Animations;

namespace Nornetix.UI.Droid.Helpers.Anim.ResizeAnimation
{
    class ResizeHeightAnimation : Animation
    {
        int mHeight;
        int mStartHeight;
        View mView;

        public ResizeHeightAnimation(View view, int Height)
        {
            mView = view;
            mHeight = Height;
            // The start comes from the view's current Height, which is 0 if the view has not been
            // laid out yet.
            mStartHeight = view.Height;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // For example, a start of 100 and a target of 300 at time 0.5 gives 100 + (int)(200 ×
            // 0.5) = 200.
            var newHeight = mStartHeight + (int)((mHeight - mStartHeight) * interpolatedTime);

            mView.LayoutParameters.Height = newHeight;
            mView.RequestLayout();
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
