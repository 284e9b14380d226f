using Android.Graphics;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils {
    /// <summary>
    /// A copy of the source bitmap scaled to the given height, its width following the source's
    /// aspect ratio.
    /// </summary>
    public class ScaledBitmapMaintainingAspectRatio {
        private readonly BitmapFromPath source;
        private readonly int height;

        public ScaledBitmapMaintainingAspectRatio(BitmapFromPath source, int height) {
            this.source = source;
            this.height = height;
        }

        public Bitmap Bitmap {
            get {
                var original = source.Bitmap;
                var width = (int)((long)original.Width * height / original.Height);
                return Bitmap.CreateScaledBitmap(original, width, height, true);
            }
        }
    }
}
