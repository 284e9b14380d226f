// Stand-in of Android for this project: android.util.Range, an inclusive range of two boxed values.
namespace Android.Util
{
    public sealed class Range : Java.Lang.Object
    {
        public Range(Java.Lang.Object lower, Java.Lang.Object upper)
        {
            Lower = lower;
            Upper = upper;
        }

        public Java.Lang.Object Lower { get; }

        public Java.Lang.Object Upper { get; }
    }
}
