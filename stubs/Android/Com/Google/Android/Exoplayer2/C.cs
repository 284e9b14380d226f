// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.C, its constants.
namespace Com.Google.Android.Exoplayer2
{
    public static class C
    {
        public const long TimeUnset = long.MinValue + 1;
        public const int UsageMedia = 1;
        public const int ContentTypeSpeech = 1;
        public const int WakeModeNetwork = 2;
    }
}
