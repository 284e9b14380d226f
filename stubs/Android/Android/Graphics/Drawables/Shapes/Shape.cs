// Stand-in of Android for this project: android.graphics.drawable.shapes.Shape, a shape of a size, drawn with a paint.
namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
        public float Width { get; private set; }

        public float Height { get; private set; }

        public abstract void Draw(Canvas canvas, Paint paint);

        public void Resize(float width, float height)
        {
            Width = width;
            Height = height;
            OnResize(width, height);
        }

        protected virtual void OnResize(float width, float height)
        {
        }
    }

    public class RectShape : Shape
    {
        public override void Draw(Canvas canvas, Paint paint) => canvas.DrawRect(0, 0, Width, Height, paint);
    }

    public class OvalShape : RectShape
    {
        public override void Draw(Canvas canvas, Paint paint) => canvas.DrawOval(new RectF(0, 0, Width, Height), paint);
    }

    public class RoundRectShape : RectShape
    {
        /// <summary>
        /// The inset and innerRadii are ignored, and drawing uses RectShape's plain rectangle,
        /// without the rounded corners Android draws.
        /// </summary>
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii) => OuterRadii = outerRadii;

        public float[] OuterRadii { get; }
    }
}
