/*
 * Draws a horizontal divider below chosen RecyclerView rows. It reserves room for the divider in
 * the item offsets, then paints it in OnDraw across the list's padded width, less the provider's
 * insets. The drawable and the provider are set after construction and used by both passes; with
 * no drawable, nothing is reserved or drawn.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace Nornetix.UI.Droid.Framework.Recycling
{
    /// <summary>
    /// Draws a divider under each item that the insets provider allows one, shortened by the
    /// insets the provider gives for that item.
    /// </summary>
    public class InsetDividerItemDecorator : ItemDecoration
    {
        private readonly Context context;
        /// <summary>
        /// Reused for every child on every draw, so drawing allocates no rectangles.
        /// </summary>
        private readonly Rect insets = new Rect();
        private Drawable divider;
        private InsetsProvider insetsProvider = new InsetsProvider();

        public InsetDividerItemDecorator(Context context)
        {
            this.context = context;
        }

        public void SetDrawable(Drawable drawable) => divider = drawable;

        /// <summary>
        /// Passing null restores the default provider: a divider under every row, with no insets.
        /// </summary>
        public void SetInsetsProvider(InsetsProvider provider) => insetsProvider = provider ?? new InsetsProvider();

        /// <summary>
        /// At least 1 px, so a drawable whose IntrinsicHeight is 0 or -1, as with a plain
        /// ColorDrawable, still gets a 1 px line.
        /// </summary>
        private int DividerHeight => divider == null ? 0 : System.Math.Max(divider.IntrinsicHeight, 1);

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
        {
            if (divider != null && insetsProvider.ViewHasDivider(parent, view))
            {
                // The gap below the row matches the height OnDraw paints into, so the divider does
                // not overlap the next row.
                outRect.Set(0, 0, 0, DividerHeight);
            }
            else
            {
                outRect.Set(0, 0, 0, 0);
            }
        }

        public override void OnDraw(Canvas c, RecyclerView parent, State state)
        {
            if (divider == null)
            {
                return;
            }

            for (int i = 0; i < parent.ChildCount; i++)
            {
                var child = parent.GetChildAt(i);
                if (!insetsProvider.ViewHasDivider(parent, child))
                {
                    continue;
                }

                // Cleared first so that a provider which sets only some sides leaves zeros rather
                // than the previous child's values.
                insets.Set(0, 0, 0, 0);
                // i is the child's index among the rows now laid out.
                insetsProvider.GetDividerInsets(parent, i, insets);
                int top = child.Bottom + insets.Top;
                // Example: width 1080, no padding and a left inset of 72 give a divider spanning x
                // 72 to 1080.
                divider.SetBounds(parent.PaddingLeft + insets.Left, top, parent.Width - parent.PaddingRight - insets.Right, top + DividerHeight);
                divider.Draw(c);
            }
        }

        /// <summary>
        /// Says which items get a divider and how far it is inset; by default every item, no inset.
        /// </summary>
        public class InsetsProvider
        {
            public virtual void GetDividerInsets(RecyclerView parent, int position, Rect insets)
            {
                insets.Set(0, 0, 0, 0);
            }

            public virtual bool ViewHasDivider(RecyclerView parent, View view) => true;
        }
    }
}
