/*
 * Touch listener that makes ClickableSpans in a TextView respond to taps. The touch point is
 * converted into a character offset through the view's text layout, and a span found there is
 * clicked on the up event. Down events over a span are also consumed, so the matching up event is
 * delivered to this view. Instance hands out one shared listener, and the static method can also
 * be called directly from a view's own touch handling.
 */
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Framework.Text
{
    public class ClickableSpanTouchListener : Object, View.IOnTouchListener
    {
        private static View.IOnTouchListener instance = new ClickableSpanTouchListener();
        public static View.IOnTouchListener Instance
        {
            get
            {
                View.IOnTouchListener value = instance ?? new ClickableSpanTouchListener();
                instance = value;
                return value;
            }
        }
        public static bool OnTouchEvent(TextView widget, MotionEvent e)
        {
            // Referenced:
            // - https://github.com/knuddels/SimpleTextView
            // - https://stackoverflow.com/questions/512765/how-to-capture-touch-context-of-a-clickablespan
            if (widget.TextFormatted is ISpannable spanned)
            {
                MotionEventActions action = e.Action;

                if (action == MotionEventActions.Down || action == MotionEventActions.Up)
                {
                    int x = (int)e.GetX();
                    int y = (int)e.GetY();

                    // Converts view coordinates to layout coordinates. Padding is removed and
                    // scrolling is added back, because the layout starts at the padded origin and
                    // the text may be scrolled.
                    x -= widget.TotalPaddingLeft;
                    y -= widget.TotalPaddingTop;

                    x += widget.ScrollX;
                    y += widget.ScrollY;

                    Layout layout = widget.Layout;

                    if (layout != null)
                    {
                        int line = layout.GetLineForVertical(y);

                        // GetLineForVertical returns the nearest line even for points past the
                        // text. The point is therefore checked against that line's real bounds
                        // before an offset is taken.
                        if ((y >= layout.GetLineTop(line)) && (y <= layout.GetLineBottom(line)) && (x >= layout.GetLineLeft(line)) && (x <= layout.GetLineRight(line)))
                        {
                            int offset = layout.GetOffsetForHorizontal(line, x);
                            Object[] link = spanned.GetSpans(offset, offset, Class.FromType(typeof(ClickableSpan)));

                            if (link.Length > 0)
                            {
                                // Only the up event runs the click; a down over a span just claims
                                // the gesture.
                                if (action == MotionEventActions.Up)
                                {
                                    ((ClickableSpan)link[0]).OnClick(widget);
                                }

                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            return v is TextView widget && OnTouchEvent(widget, e);
        }
    }
}
