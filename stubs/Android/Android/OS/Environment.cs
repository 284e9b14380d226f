// Stand-in of Android for this project: android.os.Environment; the shared storage's folders are
// under the machine's temporary folder.
namespace Android.OS
{
    public static class Environment
    {
        public static readonly string DirectoryMovies = "Movies";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-stand-in", "storage", type);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
