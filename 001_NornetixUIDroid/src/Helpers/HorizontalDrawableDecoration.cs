/*
 * Draws one drawable in the gap after each item of a horizontally laid-out RecyclerView, centered
 * vertically in the parent. GetItemOffsets reserves, to the right of every item but the last, the
 * drawable's intrinsic width plus both paddings. OnDraw then places the drawable inside that gap,
 * paddingLeft after the item and paddingRight before the decorated edge.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Helpers
{
    public class HorizontalDrawableDecoration : RecyclerView.ItemDecoration
    {
        private readonly Drawable _drawable;
        /// <summary>
        /// Reused for every child and every draw pass.
        /// </summary>
        private readonly Rect _bounds = new Rect();
        private readonly int _paddingLeft;
        private int _paddingRight;

        public HorizontalDrawableDecoration(Drawable drawable, int paddingLeft, int paddingRight)
        {
            _paddingLeft = paddingLeft;
            _paddingRight = paddingRight;
            _drawable = drawable;
        }

        public override void OnDraw(Canvas canvas, RecyclerView parent, RecyclerView.State state)
        {
            base.OnDraw(canvas, parent, state);

            // With parent height 100 and intrinsic height 11, (100 - 11) / 2 is 44.5, which
            // Math.Round turns into 44 by rounding to even, so the drawable spans 44 to 55.
            var top = Math.Round((parent.Height - _drawable.IntrinsicHeight) / 2f);
            var bottom = top + _drawable.IntrinsicHeight;

            var childCount = parent.ChildCount;

            // Stops before the last child on screen, so nothing is drawn after it.
            for (var i = 0; i < childCount - 1; i++)
            {
                var child = parent.GetChildAt(i);
                parent.GetDecoratedBoundsWithMargins(child, _bounds);

                // Adding TranslationX keeps the drawable with a child that is being moved or
                // animated.
                var right = _bounds.Right + Math.Round(child.TranslationX) - _paddingRight;
                var left = right - _drawable.IntrinsicWidth;
                _drawable.SetBounds(Convert.ToInt32(left), Convert.ToInt32(top), Convert.ToInt32(right), Convert.ToInt32(bottom));
                _drawable.Draw(canvas);
            }
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);

            var position = parent.GetChildAdapterPosition(view);
            // The final adapter item gets no right offset, matching the draw loop.
            if (position == state.ItemCount - 1)
            {
                outRect.SetEmpty();
            }
            else
            {
                outRect.Set(0, 0, _drawable.IntrinsicWidth + _paddingLeft + _paddingRight, 0);
            }
        }
    }
}
