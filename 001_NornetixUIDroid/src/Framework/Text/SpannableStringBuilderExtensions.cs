/*
 * Appends text with one span covering exactly the appended range. Lollipop and later use the
 * platform's three-argument Append; older versions take an equivalent manual path.
 */
using Android.OS;
using Android.Text;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Framework.Text
{
    public static class SpannableStringBuilderExtensions
    {
        public static IAppendable AppendWithSpan(this SpannableStringBuilder builder, string text, Object what, SpanTypes flags)
        {
            IAppendable AppendWithSpan19(SpannableStringBuilder b, string t, Object w, SpanTypes f)
            {
                // The span starts at the old length, so text already in the builder keeps its
                // spans untouched.
                int start = b.Length();
                b.Append(t);
                b.SetSpan(w, start, b.Length(), f);
                return b;
            }

            return (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) 
                ? builder.Append(text, what, flags) 
                : AppendWithSpan19(builder, text, what, flags);
        }
    }
}
