// Stand-in of PhotoView for this project: an image view that zooms; it keeps its scale.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace ImageViews.Photo
{
    public class PhotoView : AndroidX.AppCompat.Widget.AppCompatImageView
    {
        public PhotoView(Context context) : base(context)
        {
        }

        public PhotoView(Context context, IAttributeSet attr) : base(context, attr)
        {
        }

        public PhotoView(Context context, IAttributeSet attr, int defStyle) : base(context, attr)
        {
        }

        protected PhotoView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public float Scale { get; private set; } = 1f;

        public float MinimumScale { get; set; } = 1f;

        public float MaximumScale { get; set; } = 3f;

        public bool Zoomable { get; set; } = true;

        /// <summary>
        /// Stores the scale with no range check or animation. PhotoView throws outside MinimumScale
        /// to MaximumScale.
        /// </summary>
        public virtual void SetScale(float scale, bool animate) => Scale = scale;

        public virtual void SetScale(float scale, float focalX, float focalY, bool animate) => Scale = scale;
    }
}
