using Android.Media;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Session {
    /// <summary>
    /// A configured codec of the editing session.
    /// </summary>
    public interface ICodec {
        MediaCodec Value { get; }
        void Start();
    }
}
