/*
 * Image view that scales its drawable uniformly to fit inside the view and positions it by
 * gravity, centered by default. The matrix is recomputed whenever the gravity, the drawable or the
 * view size changes. The matrix scale type set at construction is what makes the view apply that
 * matrix. The matrix and both rectangles are kept as fields and reused on every update.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;

namespace Nornetix.UI.Droid.Framework.Widget
{
    public class GravityImageView : AppCompatImageView
    {
        private GravityFlags gravity;
        private readonly Matrix matrix = new Matrix();
        private readonly Rect bounds = new Rect();
        private readonly Rect drawableBounds = new Rect();

        public GravityImageView(Context context)
            : base(context)
        {
            Initialize(context, null);
        }

        public GravityImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public GravityFlags Gravity
        {
            get
            {
                return gravity;
            }

            set
            {
                gravity = value;
                UpdateMatrix();
            }
        }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            SetScaleType(ScaleType.Matrix);

            // Reads the standard android:gravity attribute, so the layout XML can set the initial
            // placement.
            TypedArray ta = context.ObtainStyledAttributes(attrs, new int[] { Android.Resource.Attribute.Gravity });
            gravity = (GravityFlags)ta.GetInt(0, (int)GravityFlags.Center);
            ta.Recycle();
        }

        public override void SetImageDrawable(Drawable drawable)
        {
            base.SetImageDrawable(drawable);
            UpdateMatrix();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            UpdateMatrix();
        }

        private void UpdateMatrix()
        {
            Drawable drawable = Drawable;

            // Nothing is done until there is a sized drawable and a laid-out view. OnSizeChanged
            // and SetImageDrawable call back in later.
            if (drawable == null || drawable.IntrinsicWidth == 0 || drawable.IntrinsicHeight == 0) 
            {
                return;

            }

            if (Width == 0 || Height == 0)
            {
                return;

            }

            float drawableRatio = 1.0f * drawable.IntrinsicWidth / drawable.IntrinsicHeight;
            float viewRatio = 1.0f * Width / Height;
            float scale;

            // The relatively wider shape is bound by width, otherwise by height. A 200x100 image
            // in a 100x100 view has ratio 2 > 1, so scale 0.5 gives 100x50.
            if (drawableRatio > viewRatio) 
            {
                scale = 1.0f * Width / drawable.IntrinsicWidth;

            }
            else
            {
                scale = 1.0f * Height / drawable.IntrinsicHeight;
            }

            bounds.Set(0, 0, Width, Height);
            Android.Views.Gravity.Apply(gravity, (int)(drawable.IntrinsicWidth * scale), (int)(drawable.IntrinsicHeight * scale), bounds, drawableBounds);
            matrix.Reset();
            matrix.SetScale(scale, scale);
            // The scale is applied first and the translation after it, so the gravity offset is in
            // view pixels, not drawable pixels.
            matrix.PostTranslate(drawableBounds.Left, drawableBounds.Top);
            ImageMatrix = matrix;
        }
    }
}
