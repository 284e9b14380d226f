// Stand-in of Android for this project: android.widget.LinearLayout, children in a row or column.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Only android:orientation is read here; Android also reads gravity, weightSum and
            // others.
            if (attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, "orientation") == "vertical")
                Orientation = Orientation.Vertical;
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;

        public GravityFlags Gravity { get; private set; } = GravityFlags.Start | GravityFlags.Top;

        /// <summary>
        /// The value is stored as given; Android adds Start when it has no horizontal part and Top
        /// when it has no vertical part.
        /// </summary>
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public float WeightSum { get; set; } = -1;

        public bool BaselineAligned { get; set; } = true;

        public Android.Graphics.Drawables.Drawable DividerDrawable { get; set; }

        public void SetDividerDrawable(Android.Graphics.Drawables.Drawable divider) => DividerDrawable = divider;

        public ShowDividers ShowDividers { get; set; }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
            => Orientation == Orientation.Horizontal ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height) => Weight = weight;

            public LayoutParams(ViewGroup.LayoutParams p) : base(p)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                // layout_gravity is not read here; Android reads it along with the weight.
                Weight = attrs?.GetAttributeFloatValue(XmlAttributeSet.AndroidNs, "layout_weight", 0) ?? 0;
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    [Flags]
    public enum ShowDividers
    {
        None = 0,
        Beginning = 1,
        Middle = 2,
        End = 4,
    }
}
