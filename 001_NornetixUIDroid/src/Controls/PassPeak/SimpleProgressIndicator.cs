/*
 * Puts a centred label over the ProgressPreview square, and the label is refreshed together with
 * the square's colour.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls.PassPeak
{
    /// <summary>
    /// A progress square with a label: the Text given, else the value in percent ("-" without one).
    /// </summary>
    public class SimpleProgressIndicator : ProgressPreview
    {
        private TextView label;
        private string text;

        protected SimpleProgressIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SimpleProgressIndicator(Context context) : base(context)
        {
        }

        public SimpleProgressIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Text
        {
            get => text;
            set
            {
                text = value;
                Refresh();
            }
        }

        protected override void Refresh()
        {
            base.Refresh();
            // The first Refresh comes from the base constructor, so the label has to be created on
            // demand. The null check makes sure this happens only once.
            if (label == null)
            {
                label = new TextView(Context) { Gravity = GravityFlags.Center };
                AddView(label, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            }
            // Text wins whenever it is set. Otherwise a value of 40 shows "40%" and no value shows
            // "-".
            label.Text = text ?? (Value.HasValue ? $"{Value}%" : "-");
        }
    }
}
