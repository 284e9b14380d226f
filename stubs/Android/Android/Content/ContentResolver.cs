// Stand-in of Android for this project: android.content.ContentResolver; "file" URIs and plain
// paths open as files of the machine.
using Android.OS;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        static string PathOf(Android.Net.Uri uri) => uri.Scheme is "file" or null ? uri.Path : throw new Java.IO.FileNotFoundException("No content provider: " + uri);

        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(PathOf(uri));

        public Stream OpenOutputStream(Android.Net.Uri uri) => File.Create(PathOf(uri));

        public ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode) => new ParcelFileDescriptor(PathOf(uri));

        public string GetType(Android.Net.Uri uri) => null;
    }
}
