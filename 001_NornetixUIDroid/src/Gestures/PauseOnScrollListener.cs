/*
 * AbsListView scroll listener that pauses Glide image requests during touch scrolling or flinging,
 * as each flag allows, and resumes them when the list goes idle. Scroll callbacks and state
 * changes are passed on to an optional custom listener, so a list can keep its own listener while
 * using this one. Both methods are virtual, so subclasses can add behavior around the base logic.
 */
using Android.Widget;
using Bumptech.Glide;
using Java.Lang;
using Object = Java.Lang.Object;
using AbsListView = Android.Widget.AbsListView;

namespace Nornetix.UI.Droid.Gestures
{
    // https://github.com/bumptech/glide/blob/master/integration/recyclerview/
    // https://bumptech.github.io/glide/int/recyclerview.html
    public class PauseOnScrollListener : Object, AbsListView.IOnScrollListener
    {
        private RequestManager glide;
        private readonly bool pauseOnScroll;
        private readonly bool pauseOnFling;

        private readonly AbsListView.IOnScrollListener customListener;

        public PauseOnScrollListener(RequestManager glide, bool pauseOnScroll, bool pauseOnFling)
            : this(glide, pauseOnScroll, pauseOnFling, null)
        {
        }

        public PauseOnScrollListener(RequestManager glide, bool pauseOnScroll, bool pauseOnFling,
            AbsListView.IOnScrollListener customListener)
        {
            this.glide = glide;
            this.pauseOnScroll = pauseOnScroll;
            this.pauseOnFling = pauseOnFling;
            this.customListener = customListener;
        }

        public virtual void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            if (customListener != null)
            {
                customListener.OnScroll(view, firstVisibleItem, visibleItemCount, totalItemCount);
            }
        }

        public virtual void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
        {
            switch (scrollState)
            {
                // Idle resumes unconditionally, so requests paused by either a touch scroll or a
                // fling restart once the list stops.
                case ScrollState.Idle:
                    glide.ResumeRequests();
                    break;

                case ScrollState.TouchScroll:
                    if (pauseOnScroll)
                    {
                        glide.PauseRequests();
                    }

                    break;

                case ScrollState.Fling:

                    if (pauseOnFling)
                    {
                        glide.PauseRequests();
                    }

                    break;
            }

            // The custom listener is told about the state change only after Glide has been paused
            // or resumed.
            customListener?.OnScrollStateChanged(view, scrollState);
        }
    }
}
