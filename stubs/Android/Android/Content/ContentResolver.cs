// Stand-in of Android for this project: android.content.ContentResolver; "file" URIs and plain
// paths open as files of the machine, a content URI as the file its provider serves it from (the
// media store's pictures, a FileProvider's files).
using Android.OS;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        // What the device's content providers serve: a content URI's file.
        internal static System.Collections.Concurrent.ConcurrentDictionary<string, string> Served { get; } = new();

        static string PathOf(Android.Net.Uri uri) => uri.Scheme is "file" or null ? uri.Path
            : Served.TryGetValue(uri.ToString(), out var path) ? path : throw new Java.IO.FileNotFoundException("No content provider: " + uri);

        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(PathOf(uri));

        public Stream OpenOutputStream(Android.Net.Uri uri) => File.Create(PathOf(uri));

        public ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode) => new ParcelFileDescriptor(PathOf(uri));

        public string GetType(Android.Net.Uri uri) => null;
    }
}
