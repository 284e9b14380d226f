// Stand-in of Android for this project: android.text.TextPaint, a paint for text.
using Android.Graphics;

namespace Android.Text
{
    public class TextPaint : Paint
    {
        public TextPaint()
        {
        }

        public TextPaint(PaintFlags flags) : base(flags)
        {
        }

        public float Density { get; set; } = 1f;

        public int LinkColor { get; set; }

        public bool UnderlineText { get; set; }
    }
}
