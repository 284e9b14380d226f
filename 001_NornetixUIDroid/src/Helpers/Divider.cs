/*
 * Builds RecyclerView divider decorations whose drawable is a solid rectangle in a given color and
 * thickness, or the default list divider. The color-resource overload resolves the resource to a
 * Color and hands off to the Color overload.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Helpers
{
    public static class Divider
    {
        public static DividerItemDecoration Create(
            Context context,
            int orientation,
            int colorId,
            int thickness = 1)
        {
            var color = new Color(ContextCompat.GetColor(context, colorId));
            return Create(context, orientation, color, thickness);
        }

        public static DividerItemDecoration Create(
            Context context,
            int orientation,
            Color color,
            int thickness = 1)
        {
            // For Horizontal orientation, thickness is passed as the first size argument and 1 as
            // the second; any other value swaps them, so Vertical with thickness 3 passes 1 and 3.
            var drawable = DrawableFactory.Rectangle(
                orientation == DividerItemDecoration.Horizontal ? thickness : 1,
                orientation == DividerItemDecoration.Horizontal ? 1 : thickness,
                color);

            var divider = new DividerItemDecoration(context, orientation)
            {
                Drawable = drawable
            };

            return divider;
        }

        /// <summary>
        /// Always vertical, with the drawable supplied by DrawableFactory.DefaultListDivider.
        /// </summary>
        public static DividerItemDecoration DefaultListDivider(Context context)
        {
            var divider = new DividerItemDecoration(context, DividerItemDecoration.Vertical)
            {
                Drawable = DrawableFactory.DefaultListDivider(context)
            };

            return divider;
        }
    }
}
