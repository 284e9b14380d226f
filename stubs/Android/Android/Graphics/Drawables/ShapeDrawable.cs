// Stand-in of Android for this project: android.graphics.drawable.ShapeDrawable, a drawable of a shape.
using Android.Graphics.Drawables.Shapes;

namespace Android.Graphics.Drawables
{
    public class ShapeDrawable : Drawable
    {
        int intrinsicWidth = -1;
        int intrinsicHeight = -1;

        public ShapeDrawable()
        {
        }

        public ShapeDrawable(Shape s) => Shape = s;

        public Shape Shape { get; set; }

        public Paint Paint { get; } = new Paint();

        public override int IntrinsicWidth => intrinsicWidth;

        public override int IntrinsicHeight => intrinsicHeight;

        public void SetIntrinsicWidth(int width) => intrinsicWidth = width;

        public void SetIntrinsicHeight(int height) => intrinsicHeight = height;

        /// <summary>
        /// Unlike Android, the shape is not resized to Bounds first, so it draws at its last Resize
        /// size.
        /// </summary>
        public override void Draw(Canvas canvas) => Shape?.Draw(canvas, Paint);
    }
}
