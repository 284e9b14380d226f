/*
 * Wraps the AndroidX drawer layout so that an exception thrown while it decides whether to
 * intercept a touch is swallowed instead of propagating. The constructors only forward to the base
 * class.
 */
using System;
using Android.OS;
using AndroidX.DrawerLayout.Widget;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Util;

namespace Nornetix.UI.Droid.Controls
{
    public class HackyDrawerLayout : DrawerLayout
    {
        public HackyDrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public HackyDrawerLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public HackyDrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public HackyDrawerLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// When the base check throws, false is returned, so the drawer does not take the gesture
        /// and it goes on to the child views.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            try
            {
                return base.OnInterceptTouchEvent(ev);
            }
            catch
            {
                return false;
            }
        }
    }
}
