/*
 * An Android Animation that resizes a view's height from a start value to an end value as the
 * animation runs. It mirrors each height into the group's DummyHeight when a GroupInfo is given. A
 * smaller end height collapses the view instead of expanding it.
 */
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;

namespace Nornetix.UI.Droid.Controls.ExpandableListView
{
    public class ExpandAnimation : global::Android.Views.Animations.Animation
    {
        private int baseHeight;
        private int delta;
        private View view;
        private GroupInfo groupInfo;
        
        public ExpandAnimation(View v, int startHeight, int endHeight, GroupInfo info)
        {
            this.baseHeight = startHeight;
            this.delta = endHeight - startHeight;
            this.view = v;
            this.groupInfo = info;

            // Applies the start height at once, so the view does not show its old height before
            // the first frame.
            this.view.LayoutParameters.Height = startHeight;
            this.view.RequestLayout();
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            base.ApplyTransformation(interpolatedTime, t);

            if (interpolatedTime < 1)
            {
                // Linear in interpolated time. For start 0 and end 200 at 0.25, the height is 0 +
                // (int)50 = 50. For a collapse from 200 to 0 at 0.25, it is 200 + (int)(-50) =
                // 150.
                int height = baseHeight + (int)(delta * interpolatedTime);
                this.view.LayoutParameters.Height = height;
                if (groupInfo != null)
                {
                    groupInfo.DummyHeight = height;
                }

                this.view.RequestLayout();
            }
            else
            {
                // The last frame sets the exact end height. Truncation on earlier frames can leave
                // it short, for example (int)(200 × 0.999) = 199.
                int height = baseHeight + delta;
                this.view.LayoutParameters.Height = height;
                if (groupInfo != null)
                {
                    groupInfo.DummyHeight = height;
                }

                this.view.RequestLayout();
            }
        }
    }
}
