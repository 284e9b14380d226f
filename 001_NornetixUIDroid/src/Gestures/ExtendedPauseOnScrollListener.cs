/*
 * Pause-on-scroll listener for list views that also raises .NET events for scrolling and scroll
 * state changes. Each override raises its event first, only when a handler is attached. It then
 * runs the base listener, which pauses or resumes image requests and forwards to any custom
 * listener.
 */
using System;
using Android.Widget;
using Bumptech.Glide;

namespace Nornetix.UI.Droid.Gestures
{
    public class ExtendedPauseOnScrollListener : PauseOnScrollListener
    {
        public ExtendedPauseOnScrollListener(RequestManager glide, bool pauseOnScroll, bool pauseOnFling) : base(glide, pauseOnScroll, pauseOnFling)
        {
        }

        public ExtendedPauseOnScrollListener(RequestManager glide, bool pauseOnScroll, bool pauseOnFling, AbsListView.IOnScrollListener customListener) : base(glide, pauseOnScroll, pauseOnFling, customListener)
        {
        }

        public event EventHandler<AbsListView.ScrollEventArgs> Scroll;

        public event EventHandler<AbsListView.ScrollStateChangedEventArgs> ScrollStateChanged;

        public override void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            if (Scroll != null)
            {
                // Event arguments are built only when a handler is attached. The sender passed is
                // the list view, not this listener.
                AbsListView.ScrollEventArgs args = new AbsListView.ScrollEventArgs(view, firstVisibleItem, visibleItemCount, totalItemCount);
                Scroll(view, args);
            }

            base.OnScroll(view, firstVisibleItem, visibleItemCount, totalItemCount);
        }

        public override void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
        {
            if (ScrollStateChanged != null)
            {
                AbsListView.ScrollStateChangedEventArgs args = new AbsListView.ScrollStateChangedEventArgs(view, scrollState);
                ScrollStateChanged(view, args);
            }

            base.OnScrollStateChanged(view, scrollState);
        }
    }
}
