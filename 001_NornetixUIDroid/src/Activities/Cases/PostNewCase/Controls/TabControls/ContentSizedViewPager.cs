/*
 * A ViewPager with two switches. SizeOfContent replaces the parent's height spec with the tallest
 * child's measured height. SwipeEnabled, when false, stops the pager both intercepting and
 * handling touches, so pages change only from code.
 */
using Android.Content;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    /// <summary>
    /// A view pager that, with SizeOfContent, is as tall as its tallest page instead of filling its
    /// parent; swiping between pages only while SwipeEnabled.
    /// </summary>
    public class ContentSizedViewPager : ViewPager
    {
        public ContentSizedViewPager(Context context) : base(context)
        {
        }

        public bool SizeOfContent { get; set; } = true;

        public bool SwipeEnabled { get; set; } = true;

        /// <summary>
        /// A false value short-circuits the base call, so the pager neither intercepts nor scrolls.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev) => SwipeEnabled && base.OnInterceptTouchEvent(ev);

        public override bool OnTouchEvent(MotionEvent e) => SwipeEnabled && base.OnTouchEvent(e);

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (SizeOfContent)
            {
                var height = 0;
                for (var i = 0; i < ChildCount; i++)
                {
                    var child = GetChildAt(i);
                    // Each child is measured with an unspecified height to get its natural height.
                    // For example, children of 120 and 300 px give an exact height of 300. Only
                    // attached children count, which for a ViewPager are the pages it keeps around
                    // the current one.
                    child.Measure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                    if (child.MeasuredHeight > height)
                        height = child.MeasuredHeight;
                }

                // With no children this is an exact height of 0.
                heightMeasureSpec = MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly);
            }

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }
    }
}
