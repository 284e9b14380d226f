// Stand-in of Android for this project: android.widget.ImageView; it keeps the image (drawable,
// bitmap or resource id), scale type, tint and matrix set on it.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class ImageView : View
    {
        Drawable drawable;

        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Only android:src is read here; Android also takes scaleType, tint, adjustViewBounds and
        /// other attributes.
        /// </summary>
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var src = attrs?.GetAttributeResourceValue(XmlAttributeSet.AndroidNs, "src", 0) ?? 0;
            if (src != 0)
                SetImageResource(src);
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Drawable Drawable => drawable;

        public int ImageResourceId { get; private set; }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            this.drawable = drawable;
            ImageResourceId = (drawable as ResourceDrawable)?.ResourceId ?? 0;
        }

        public virtual void SetImageResource(int resId)
        {
            SetImageDrawable(resId == 0 ? null : Context.Resources.GetDrawable(resId));
            ImageResourceId = resId;
        }

        public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(Context.Resources, bm));

        /// <summary>
        /// Only the URI is kept here; Android loads the image from it and shows it in place of the
        /// current drawable.
        /// </summary>
        public virtual void SetImageURI(Android.Net.Uri uri) => ImageUri = uri;

        public Android.Net.Uri ImageUri { get; private set; }

        public ScaleType GetScaleType() => scaleType;

        public void SetScaleType(ScaleType scaleType) => this.scaleType = scaleType;

        ScaleType scaleType = ScaleType.FitCenter;

        public Matrix ImageMatrix { get; set; } = new Matrix();

        public bool AdjustViewBounds { get; set; }

        public ColorFilter ColorFilter { get; private set; }

        public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;

        public void SetColorFilter(Color color) => SetColorFilter(color, PorterDuff.Mode.SrcAtop);

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);

        public void ClearColorFilter() => ColorFilter = null;

        public ColorStateList ImageTintList { get; set; }

        public int ImageAlpha { get; set; } = 255;

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType(string name) => Name = name;

            public string Name { get; }

            public static ScaleType Center { get; } = new ScaleType("CENTER");
            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");
            public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
            public static ScaleType FitEnd { get; } = new ScaleType("FIT_END");
            public static ScaleType FitStart { get; } = new ScaleType("FIT_START");
            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
            public static ScaleType Matrix { get; } = new ScaleType("MATRIX");

            public override string ToString() => Name;
        }
    }
}
