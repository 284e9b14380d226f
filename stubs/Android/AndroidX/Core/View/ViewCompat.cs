// Stand-in of Android for this project: androidx.core.view.ViewCompat.
namespace AndroidX.Core.View
{
    public static class ViewCompat
    {
        /// <summary>
        /// Calls Layout; the library offsets without relayout.
        /// </summary>
        public static void OffsetLeftAndRight(global::Android.Views.View view, int offset)
            => view.Layout(view.Left + offset, view.Top, view.Right + offset, view.Bottom);

        public static void OffsetTopAndBottom(global::Android.Views.View view, int offset)
            => view.Layout(view.Left, view.Top + offset, view.Right, view.Bottom + offset);
    }
}
