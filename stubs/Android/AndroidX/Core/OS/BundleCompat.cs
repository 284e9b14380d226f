// Stand-in of Android for this project: androidx.core.os.BundleCompat.
using Android.OS;

namespace AndroidX.Core.OS
{
    public static class BundleCompat
    {
        public static Java.Lang.Object GetParcelable(Bundle @in, string key, Java.Lang.Class clazz) => @in.GetParcelable(key, clazz);
    }
}
