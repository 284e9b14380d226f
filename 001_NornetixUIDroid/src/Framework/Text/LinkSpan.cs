/*
 * Clickable span that runs an assigned action on click. Turning EnhanceText off skips the base
 * link styling, so the text is drawn like the surrounding text.
 */
using System;
using Android.Text;
using Android.Text.Style;
using Android.Views;

namespace Nornetix.UI.Droid.Framework.Text
{
    internal class LinkSpan : ClickableSpan
    {
        public Action<View> Action { get; set; }

        public bool EnhanceText { get; set; } = true;

        public override void OnClick(View widget)
        {
            Action?.Invoke(widget);
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            if (EnhanceText)
            {
                base.UpdateDrawState(ds);
            }
        }
    }
}
