// Stand-in of Android for this project: android.content.res.AssetManager, the app's assets, read
// from the Assets/ folder beside the app.
namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object
    {
        public static string Directory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");

        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Directory, fileName));

        public string[] List(string path)
        {
            var folder = Path.Combine(Directory, path);
            return System.IO.Directory.Exists(folder)
                ? System.IO.Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).ToArray()
                : new string[0];
        }
    }
}
