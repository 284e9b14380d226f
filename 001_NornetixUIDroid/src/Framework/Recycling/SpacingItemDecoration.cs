/*
 * Puts a fixed gap above every item except the first, so spacing appears only between rows.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    public class SpacingItemDecoration : ItemDecoration
    {
        private readonly int spacing;

        public SpacingItemDecoration(int spacing) => 
            this.spacing = spacing;

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
        {
            // All four sides are reset because outRect may still hold values.
            outRect.Left = 0;
            outRect.Right = 0;
            outRect.Bottom = 0;
            outRect.Top = 0;
            // Position 0 gets no gap, and neither does -1 (NoPosition) for a view that is being
            // removed.
            if (parent.GetChildAdapterPosition(view) > 0)
            {
                outRect.Top = spacing;
            }
        }
    }
}
