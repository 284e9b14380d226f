/*
 * Extends the PhotoView image viewer so that both SetScale overloads discard any exception raised
 * by the base scaling. The constructors only pass their arguments on unchanged.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using ImageViews.Photo;
using System;

namespace Nornetix.UI.Droid.Controls
{
    public class HackyPhotoView : PhotoView
    {
        public HackyPhotoView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public HackyPhotoView(Context p0, IAttributeSet p1, int p2) : base(p0, p1, p2)
        {
        }

        public HackyPhotoView(Context p0, IAttributeSet p1) : base(p0, p1)
        {
        }

        public HackyPhotoView(Context p0) : base(p0)
        {
        }

        /// <summary>
        /// A failing base call is caught and ignored, so no error reaches the caller of this
        /// overload.
        /// </summary>
        public override void SetScale(float p0, bool p1)
        {
            try
            {
                base.SetScale(p0, p1);
            }
            catch { }
        }

        /// <summary>
        /// The same guard applies to the four-argument overload, whose arguments are forwarded in
        /// order.
        /// </summary>
        public override void SetScale(float p0, float p1, float p2, bool p3)
        {
            try
            {
                base.SetScale(p0, p1, p2, p3);
            }
            catch { }
        }
    }
}
