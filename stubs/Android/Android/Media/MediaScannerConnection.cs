// Stand-in of Android for this project: android.media.MediaScannerConnection; there is no media
// library on this host to add a file to, so a scan does nothing.
namespace Android.Media
{
    public class MediaScannerConnection : Java.Lang.Object
    {
        public static void ScanFile(Android.Content.Context context, string[] paths, string[] mimeTypes, Java.Lang.Object callback)
        {
        }
    }
}
