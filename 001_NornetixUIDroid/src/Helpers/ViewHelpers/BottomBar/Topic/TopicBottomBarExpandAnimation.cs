/*
 * Animates a view's height from a start value to an end value by rewriting its LayoutParameters
 * height on each frame and requesting a layout. The constructor applies the start height at once,
 * so the view snaps to it before the animation starts.
 */
using Android.Views;
using Android.Views.Animations;

namespace Nornetix.UI.Droid.Helpers.ViewHelpers.BottomBar.Topic
{
    public class TopicBottomBarExpandAnimation : Animation
    {
        private readonly int _baseHeight;
        private readonly int _delta;
        private readonly View _view;

        public TopicBottomBarExpandAnimation(View v, int startHeight, int endHeight)
        {
            _baseHeight = startHeight;
            // A negative delta, when endHeight is below startHeight, makes the same code shrink
            // the view.
            _delta = endHeight - startHeight;

            _view = v;
            _view.LayoutParameters.Height = startHeight;
            _view.RequestLayout();
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            base.ApplyTransformation(interpolatedTime, t);
            if (interpolatedTime < 1.0f)
            {
                var newHeight = _baseHeight + (int)(_delta * interpolatedTime);
                _view.LayoutParameters.Height = newHeight;
                _view.RequestLayout();
            }
            else
            {
                // The last frame sets exactly endHeight, because the int cast above truncates. For
                // example, base 100 and delta 50 at time 0.99 give 149.
                var finalHeight = _baseHeight + _delta;
                _view.LayoutParameters.Height = finalHeight;
                _view.RequestLayout();
            }
        }
    }
}
