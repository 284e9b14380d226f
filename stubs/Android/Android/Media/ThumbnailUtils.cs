// Stand-in of Android for this project: android.media.ThumbnailUtils; there is no video decoder,
// so a video's thumbnail is a blank image of the requested size.
using Android.Graphics;
using Android.OS;
using Android.Util;

namespace Android.Media
{
    public static class ThumbnailUtils
    {
        public static Bitmap CreateVideoThumbnail(Java.IO.File file, Size size, CancellationSignal signal)
        {
            if (!file.Exists())
                throw new Java.IO.IOException("No such file: " + file.Path);
            return Bitmap.CreateBitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), Bitmap.Config.Argb8888);
        }
    }
}
