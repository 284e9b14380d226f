/*
 * Extensions on SpannableStringBuilder: appending a char sequence while keeping its spans, and
 * trimming trailing whitespace in place.
 */
using Android.Text;
using Java.Lang;

namespace Nornetix.UI.Droid.Framework
{
    public static class SpannableStringBuilderExtensions
    {
        public static SpannableStringBuilder AppendFormatted(this SpannableStringBuilder builder, ICharSequence str)
        {
            if (str is ISpanned spanned)
            {
                // Records where the appended text begins, so spans copied from offset 0 of the
                // source are shifted to that position.
                int start = builder.Length();

                builder.Append(str);

                TextUtils.CopySpansFrom(
                    spanned,
                    0,
                    spanned.Length(),
                    Class.FromType(typeof(Java.Lang.Object)),
                    builder,
                    start
                );
            }
            else
            {
                builder.Append(str);
            }

            return builder;
        }

        public static SpannableStringBuilder TrimEnd(this SpannableStringBuilder builder)
        {
            int index = builder.Length();

            // Walks back from the end. For "ab  ", index stops at 2 and the two trailing spaces
            // are deleted.
            while (index > 0 && char.IsWhiteSpace(builder.CharAt(index - 1)))
            {
                index--;
            }

            builder.Delete(index, builder.Length());
            return builder;
        }
    }
}
