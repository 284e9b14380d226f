// Stand-in of Android for this project: android.view.Surface. An encoder's input surface hands the
// frames rendered onto it to that encoder.
namespace Android.Views
{
    public class Surface : Java.Lang.Object
    {
        internal Surface(Android.Media.MediaCodec consumer) => Consumer = consumer;

        internal Android.Media.MediaCodec Consumer { get; }

        public bool IsValid => Consumer != null;

        public void Release()
        {
        }
    }
}
