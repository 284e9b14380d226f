/*
 * WebView subclass for card content that passes touch events unchanged to the base WebView.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Java.Lang;

namespace Nornetix.UI.Droid.Features.Cards.Views;

public class CardWebView : Android.Webkit.WebView
{
    public CardWebView (Context context) : base (context) { }
    /// <summary>
    /// This attribute-set constructor lets the view be inflated from XML layouts.
    /// </summary>
    public CardWebView (Context context, IAttributeSet attrs) : base (context, attrs) { }

    public override bool DispatchTouchEvent(Android.Views.MotionEvent e)
    {
        var action = e.Action;

        return base.DispatchTouchEvent(e);
    }
}
