/*
 * A NestedScrollView that ignores requests to bring a child rectangle on screen, such as those
 * from focus changes, until EnableScrollToChild is called. Once enabled, it cannot be turned off
 * again.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using AndroidX.Core.Widget;

namespace Nornetix.UI.Droid.Controls.Article
{
    public class ArticleScrollView : NestedScrollView
    {
        /// <summary>
        /// A bool defaults to false, so every constructor starts with scroll-to-child disabled, not
        /// just the one that sets it.
        /// </summary>
        private bool _canScrollToChild;

        public ArticleScrollView(Context context) : base(context)
        {
        }

        public ArticleScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _canScrollToChild = false;
        }

        public ArticleScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected ArticleScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override int ComputeScrollDeltaToGetChildRectOnScreen(Rect rect)
        {
            if (!_canScrollToChild)
            {
                // Returning zero tells the base class no scroll is needed, so the view stays where
                // it is.
                return 0;
            }
            return base.ComputeScrollDeltaToGetChildRectOnScreen(rect);
        }

        public void EnableScrollToChild()
        {
            _canScrollToChild = true;
        }
    }
}
