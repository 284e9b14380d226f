// Stand-in of Android for this project: android.text.Spannable.Factory, which makes a TextView's spannable text.
using Java.Lang;

namespace Android.Text
{
    public class SpannableFactory : Java.Lang.Object
    {
        public static SpannableFactory Instance { get; } = new SpannableFactory();

        public virtual ISpannable NewSpannable(ICharSequence source) => new SpannableString(source);
    }
}
