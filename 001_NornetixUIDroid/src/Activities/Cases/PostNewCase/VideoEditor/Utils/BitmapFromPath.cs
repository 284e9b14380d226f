using Android.Graphics;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils {
    /// <summary>
    /// The bitmap decoded from an image file; decoded once, on first read.
    /// </summary>
    public class BitmapFromPath {
        private readonly string path;
        private Bitmap bitmap;

        public BitmapFromPath(string path) {
            this.path = path;
        }

        public Bitmap Bitmap => bitmap ??= BitmapFactory.DecodeFile(path);
    }
}
