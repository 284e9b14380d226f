/*
 * Reads a typed Parcelable from a Bundle by passing the Java class of T to BundleCompat and
 * casting the returned object back to T.
 */
using Android.OS;
using AndroidX.Core.OS;
using System;

namespace Nornetix.UI.Droid.Extensions
{
    public static class BundleCompatExtensions
    {
        public static T GetParcelable<T>(this Bundle bundle, string name) where T : Java.Lang.Object, IParcelable
        {
            return (T)BundleCompat.GetParcelable(bundle, name, Java.Lang.Class.FromType(typeof(T)));
        }
    }
}
