/*
 * Shows a square whose background colour is recomputed from the colour scheme and the current
 * value whenever either one changes. Subclasses override Refresh to draw more on top, and it
 * already runs from the constructors.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Nornetix.Core.Presentation.Mastery;

namespace Nornetix.UI.Droid.Controls.PassPeak
{
    /// <summary>
    /// A progress value shown as a small square in the colour of its band; no value shows the first
    /// band's colour.
    /// </summary>
    public class ProgressPreview : FrameLayout
    {
        /// <summary>
        /// Defaults to the topic scheme because the constructors call Refresh at once, before any
        /// scheme can be assigned.
        /// </summary>
        private IProgressColors progressColors = Nornetix.Core.Presentation.Mastery.ProgressColors.Topic;
        private int? value;

        /// <summary>
        /// Used when the runtime wraps an existing Java object; unlike the other constructors it
        /// does not call Refresh.
        /// </summary>
        protected ProgressPreview(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ProgressPreview(Context context) : base(context)
        {
            Refresh();
        }

        public ProgressPreview(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Refresh();
        }

        public IProgressColors ProgressColors
        {
            get => progressColors;
            set
            {
                progressColors = value;
                Refresh();
            }
        }

        public int? Value
        {
            get => value;
            set
            {
                this.value = value;
                Refresh();
            }
        }

        protected virtual void Refresh()
        {
            // The scheme maps the value, or null, to a colour string that ParseColor turns into
            // the background colour.
            SetBackgroundColor(Color.ParseColor(progressColors.GetProgressColor(value)));
        }
    }
}
