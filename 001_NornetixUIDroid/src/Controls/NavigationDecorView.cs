/*
 * A FrameLayout with a previous button at its left edge and a next button at its right, both
 * vertically centred and sized to their content.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// Decorates paged content with buttons to the previous and next page, at its left and right
    /// edges.
    /// </summary>
    public class NavigationDecorView : FrameLayout
    {
        public NavigationDecorView(Context context) : this(context, null)
        {
        }

        public NavigationDecorView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Only the buttons are made here; their images and taps are left to the caller. Views
            // added after them are drawn on top of them.
            PrevButton = new ImageButton(context);
            AddView(PrevButton, new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Left | GravityFlags.CenterVertical));
            NextButton = new ImageButton(context);
            AddView(NextButton, new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Right | GravityFlags.CenterVertical));
        }

        public ImageButton PrevButton { get; }

        public ImageButton NextButton { get; }
    }
}
