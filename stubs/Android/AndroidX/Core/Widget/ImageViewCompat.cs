// Stand-in of Android for this project: androidx.core.widget.ImageViewCompat, which sets an image
// view's tint.
using Android.Content.Res;
using Android.Widget;

namespace AndroidX.Core.Widget
{
    public static class ImageViewCompat
    {
        public static void SetImageTintList(ImageView view, ColorStateList tintList) => view.ImageTintList = tintList;
    }
}
