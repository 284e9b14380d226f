// Stand-in of Android for this project: androidx.recyclerview.widget.DividerItemDecoration, a
// divider drawable between items, which each item leaves room for.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        /// <summary>
        /// Drawable starts null here, while AndroidX loads the theme's list divider in its
        /// constructor.
        /// </summary>
        public DividerItemDecoration(Context context, int orientation) => Orientation = orientation;

        public int Orientation { get; set; }

        public Drawable Drawable { get; set; }

        public void SetDrawable(Drawable drawable) => Drawable = drawable;

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            if (Drawable == null)
                outRect.Set(0, 0, 0, 0);
            else if (Orientation == Vertical)
                outRect.Set(0, 0, 0, Math.Max(0, Drawable.IntrinsicHeight));
            else
                outRect.Set(0, 0, Math.Max(0, Drawable.IntrinsicWidth), 0);
        }
    }
}
