// Stand-in of AndroidX Media for this project: android.support.v4.media.session.PlaybackStateCompat,
// a media session's state and position, and when that position was taken.
namespace Android.Support.V4.Media.Session
{
    public sealed class PlaybackStateCompat : Java.Lang.Object
    {
        public const int StateNone = 0;
        public const int StateStopped = 1;
        public const int StatePaused = 2;
        public const int StatePlaying = 3;
        public const int StateBuffering = 6;
        public const int StateError = 7;

        public const long ActionPlayFromMediaId = 1024;

        internal PlaybackStateCompat(int state, long position)
        {
            State = state;
            Position = position;
            LastPositionUpdateTime = Environment.TickCount64;
        }

        public int State { get; }

        public long Position { get; }

        public long LastPositionUpdateTime { get; }
    }
}
