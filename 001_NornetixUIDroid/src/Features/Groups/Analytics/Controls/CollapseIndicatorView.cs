/*
 * Draws a header item with a 16dp arrow at its right edge, and turns the arrow to show whether the
 * section is collapsed. Both the item and the arrow live in an inner RelativeLayout that fills the
 * frame's width. The Collapsed property keeps the state and rotates the arrow, with animation, on
 * every assignment.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// Wraps a header item with an arrow at its right that turns with the collapsed state.
    /// </summary>
    public class CollapseIndicatorView : FrameLayout, ICollapseIndicatorView
    {
        private readonly RelativeLayout container;
        private readonly AppCompatImageView arrow;
        /// <summary>
        /// Starts false, so a new indicator shows the expanded rotation until Collapsed is set.
        /// </summary>
        private bool collapsed;

        public CollapseIndicatorView(Context? context = null)
            : base(context.SelfOrCurrent())
        {
            new RelativeLayout(Context)
                .As(out container)
                .AddInto(this, x => x.WidthOfParent().HeightOfSelf());

            new AppCompatImageView(Context)
                .As(out arrow)
                .Make(x => x.SetImageResource(Resource.Drawable.ic_collapse_indicator))
                .AddInto(container, x => x.Width(16.Dp()).Height(16.Dp()).AtRightOfParent(16.Dp()).CenterVertical());
            // The first rotation is not animated, so the arrow appears already in place.
            arrow.ExpandRotate(!collapsed);
        }

        public required View Item
        {
            set
            {
                // Each assignment adds another view into the container and never removes an
                // earlier one, so the property is meant to be set once, at initialization.
                value.AddInto(container, x => x.WidthOfParent().HeightOfSelf().CenterVertical());
            }
        }

        public bool Collapsed
        {
            get => collapsed;
            set
            {
                collapsed = value;
                // The arrow is rotated even when the value is unchanged; ExpandRotate receives the
                // expanded state, the opposite of value.
                arrow.ExpandRotate(!value, animated: true);
            }
        }
    }
}
