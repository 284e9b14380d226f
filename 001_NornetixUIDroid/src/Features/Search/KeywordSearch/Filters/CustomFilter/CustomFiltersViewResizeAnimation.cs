/*
 * Animates a view's height between two values by rewriting its layout height and requesting a
 * layout on every frame. PrepareAnimation must be called before the animation starts, because it
 * sets the start height and the distance that ApplyTransformation scales.
 */
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class CustomFiltersViewResizeAnimation:
        Animation
    {
        public View AnimationTarget { get; }

        private int _baseHeight;
        private int _delta;

        public CustomFiltersViewResizeAnimation(
            View animationTarget)
        {
            AnimationTarget = animationTarget;
        }

        public void PrepareAnimation(
            int startHeight,
            int endHeight)
        {
            _baseHeight = startHeight;
            // Stores the signed distance, so shrinking works too. For example, going from 300 down
            // to 100 gives a delta of -200.
            _delta = endHeight - startHeight;
        }

        public override bool WillChangeBounds()
        {
            return true;
        }

        protected override void ApplyTransformation(
            float interpolatedTime,
            Transformation t)
        {
            base.ApplyTransformation(interpolatedTime, t);

            // With start 100 and end 300, a time of 0.25 sets the height to 150. The first frame,
            // at time 0, is skipped. Any time of 1 or more sets exactly 300, so the final height
            // is free of rounding from the cast.
            if (interpolatedTime < 1.0f)
            {
                if (interpolatedTime != 0.0f)
                {
                    var valueToSet = _baseHeight + (int)(_delta * interpolatedTime);
                    AnimationTarget.LayoutParameters.Height = valueToSet;
                    AnimationTarget.RequestLayout();
                }
            }
            else
            {
                var valueToSet = _baseHeight + _delta;
                AnimationTarget.LayoutParameters.Height = valueToSet;
                AnimationTarget.RequestLayout();
            }
        }
    }
}
