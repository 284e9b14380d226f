// Stand-in of Android for this project: android.graphics.drawable.GradientDrawable, a shape with a
// fill colour or gradient, corners and a stroke.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public class GradientDrawable : Drawable
    {
        public GradientDrawable()
        {
        }

        public GradientDrawable(Orientation orientation, int[] colors)
        {
            GradientOrientation = orientation;
            Colors = colors;
        }

        public Orientation GradientOrientation { get; set; }

        public int[] Colors { get; private set; }

        public ColorStateList Color { get; private set; }

        public ShapeType Shape { get; private set; } = ShapeType.Rectangle;

        public float CornerRadius { get; private set; }

        public float[] CornerRadii { get; private set; }

        public int StrokeWidth { get; private set; }

        public ColorStateList StrokeColor { get; private set; }

        public void SetColor(int argb) => Color = ColorStateList.ValueOf(new Color(argb));

        public void SetColor(ColorStateList colorStateList) => Color = colorStateList;

        public void SetColors(int[] colors) => Colors = colors;

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetCornerRadii(float[] radii) => CornerRadii = radii;

        public void SetStroke(int width, int color) => SetStroke(width, ColorStateList.ValueOf(new Color(color)));

        public void SetStroke(int width, ColorStateList colorStateList)
        {
            StrokeWidth = width;
            StrokeColor = colorStateList;
        }

        /// <summary>
        /// The dash width and gap are dropped, so a dashed stroke is stored as a solid one, while
        /// Android draws it dashed.
        /// </summary>
        public void SetStroke(int width, int color, float dashWidth, float dashGap) => SetStroke(width, color);

        public void SetSize(int width, int height)
        {
            width_ = width;
            height_ = height;
        }

        int width_ = -1;
        int height_ = -1;

        public override int IntrinsicWidth => width_;

        public override int IntrinsicHeight => height_;

        public enum Orientation
        {
            TopBottom,
            TrBl,
            RightLeft,
            BrTl,
            BottomTop,
            BlTr,
            LeftRight,
            TlBr,
        }
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3,
    }
}
