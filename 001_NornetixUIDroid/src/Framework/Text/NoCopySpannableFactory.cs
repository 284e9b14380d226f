/*
 * Spannable factory that reuses a source that is already spannable instead of copying it, and
 * wraps anything else in a new SpannableString.
 */
using Android.Text;

namespace Nornetix.UI.Droid.Framework.Text
{
    internal class NoCopySpannableFactory : SpannableFactory
    {
        public static readonly NoCopySpannableFactory NoCopyInstance = new NoCopySpannableFactory();

        public override ISpannable NewSpannable(Java.Lang.ICharSequence source)
        {
            // Don't re-wrap by default.
            // See: TextView.BUFFER_TYPE_SPANNABLE

            ISpannable ret = source is ISpannable ? source as ISpannable : new SpannableString(source);
            return ret;
        }
    }
}
