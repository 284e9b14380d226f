// Stand-in of Android for this project: android.text.style.LineHeightSpan, a span choosing its lines' height.
using Android.Graphics;

namespace Android.Text.Style
{
    public interface ILineHeightSpan : Android.Runtime.IJavaObject
    {
        void ChooseHeight(Java.Lang.ICharSequence text, int start, int end, int spanstartv, int lineHeight, Paint.FontMetricsInt fm);
    }
}
