// Stand-in of ExoPlayer for this project: the values Player.Listener's events carry. The stand-in
// player plays nothing, so it raises none of the events that carry them.
namespace Com.Google.Android.Exoplayer2
{
    public sealed class DeviceInfo : Java.Lang.Object
    {
    }

    public sealed class MediaMetadata : Java.Lang.Object
    {
    }

    public sealed class PlaybackParameters : Java.Lang.Object
    {
    }

    public class PlaybackException : Java.Lang.Exception
    {
    }

    public abstract class Timeline : Java.Lang.Object
    {
    }

    public sealed class Tracks : Java.Lang.Object
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Metadata
{
    public sealed class Metadata : Java.Lang.Object
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Text
{
    public sealed class CueGroup : Java.Lang.Object
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Trackselection
{
    public class TrackSelectionParameters : Java.Lang.Object
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Video
{
    public sealed class VideoSize : Java.Lang.Object
    {
    }
}
