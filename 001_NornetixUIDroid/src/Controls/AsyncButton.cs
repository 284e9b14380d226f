/*
 * A Button that turns its own Enabled off while Busy is true, so a tap cannot start its work again
 * before that work ends.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// A button that is disabled while Busy, so its command cannot be started twice.
    /// </summary>
    public class AsyncButton : Button
    {
        private bool busy;

        public AsyncButton(Context context) : base(context)
        {
        }

        public AsyncButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AsyncButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        /// <summary>
        /// Used by the Xamarin runtime to wrap an existing Java object.
        /// </summary>
        protected AsyncButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool Busy
        {
            get => busy;
            set
            {
                busy = value;
                // Enabled follows Busy only when Busy is set; setting Enabled directly leaves Busy
                // unchanged.
                Enabled = !value;
            }
        }
    }
}
