// Stand-in of Android for this project: android.provider.MediaStore, the intent actions and
// extras of the camera, and the gallery's pictures: an inserted picture is served at a content URI
// of the media store (the file itself, kept where it is).
namespace Android.Provider
{
    public sealed class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public const string ExtraOutput = "output";

        public sealed class Images
        {
            public sealed class Media
            {
                static int count;

                public static string InsertImage(Android.Content.ContentResolver cr, string imagePath, string name, string description)
                {
                    var uri = $"content://media/external/images/media/{Interlocked.Increment(ref count)}";
                    Android.Content.ContentResolver.Served[uri] = Path.GetFullPath(imagePath);
                    return uri;
                }
            }
        }
    }
}
