using System.IO;
using Android.Content;
using Android.Media;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils {
    /// <summary>
    /// Copies a video into the shared Movies folder under the given name and has the media scanner
    /// add it to the gallery.
    /// </summary>
    public class SaveVideoIntoGallery : IMethod {
        private readonly Context context;
        private readonly string path;
        private readonly string fileName;

        public SaveVideoIntoGallery(Context context, string path, string fileName) {
            this.context = context;
            this.path = path;
            this.fileName = fileName;
        }

        public void Invoke() {
            var folder = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryMovies);
            var target = Path.Combine(folder.AbsolutePath, fileName);
            File.Copy(path, target, true);
            MediaScannerConnection.ScanFile(context, new[] { target }, new[] { "video/mp4" }, null);
        }
    }
}
