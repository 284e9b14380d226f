/*
 * Reads a typed Parcelable extra from an Intent by passing the Java class of T to IntentCompat and
 * casting the result back to T.
 */
using Android.Content;
using Android.OS;
using AndroidX.Core.Content;
using System;

namespace Nornetix.UI.Droid.Extensions
{
    public static class IntentCompatExtensions
    {
        public static T GetParcelableExtra<T>(this Intent intent, string name) where T : Java.Lang.Object, IParcelable
        {
            return (T)IntentCompat.GetParcelableExtra(intent, name, Java.Lang.Class.FromType(typeof(T)));
        }
    }
}
