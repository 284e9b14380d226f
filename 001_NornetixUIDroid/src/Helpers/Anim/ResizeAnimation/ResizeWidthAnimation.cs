/*
 * Animates a view's layout width in a straight line from its width when the animation is built to
 * a target width, setting LayoutParameters and requesting a layout on every frame.
 */
using Android.Views;
using Android.Views.Animations;

namespace Nornetix.UI.Droid.Helpers.Anim.ResizeAnimation
{
    class ResizeWidthAnimation : Animation
    {
        int mWidth;
        int mStartWidth;
        View mView;

        public ResizeWidthAnimation(View view, int width)
        {
            mView = view;
            mWidth = width;
            // The start comes from the view's current Width, which is 0 if the view has not been
            // laid out yet.
            mStartWidth = view.Width;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // For example, a start of 300 and a target of 0 at time 0.25 gives 300 + (int)(−300 ×
            // 0.25) = 225.
            var newWidth = mStartWidth + (int)((mWidth - mStartWidth) * interpolatedTime);

            mView.LayoutParameters.Width = newWidth;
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
