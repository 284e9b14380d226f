/*
 * Reads the frame at time zero of the video at a given path as a Bitmap.
 */
using Android.Graphics;
using Android.Media;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils {
    public class FirstFrameBitmapUsingRetriever {
        private readonly string path;

        public FirstFrameBitmapUsingRetriever(string path) {
            this.path = path;
        }

        public Bitmap Bitmap {
            get {
                // Each read of Bitmap builds a new retriever and reopens the source.
                var result = new MediaMetadataRetriever();
                result.SetDataSource(path);
                return result.GetFrameAtTime(0);
            }
        }
    }
}
