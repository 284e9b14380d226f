/*
 * RecyclerView scroll listener that pauses Glide requests while the list is dragged or settling,
 * as each flag allows, and resumes them when scrolling stops.
 */
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;

namespace Nornetix.UI.Droid.Gestures
{
    public class PauseImageLoadingScrollListener : RecyclerView.OnScrollListener
    {
        private readonly RequestManager glide;
        private readonly bool pauseOnScroll;
        private readonly bool pauseOnFling;

        public PauseImageLoadingScrollListener(RequestManager glide, bool pauseOnScroll, bool pauseOnFling)
        {
            this.glide = glide;
            this.pauseOnScroll = pauseOnScroll;
            this.pauseOnFling = pauseOnFling;
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            switch (newState)
            {
                // Idle resumes even when nothing was paused, so requests held by either moving
                // state restart once the list stops.
                case RecyclerView.ScrollStateIdle:
                    glide.ResumeRequests();
                    break;

                case RecyclerView.ScrollStateDragging:
                    if (pauseOnScroll)
                    {
                        glide.PauseRequests();
                    }

                    break;

                // Settling covers the motion after a fling and also programmatic smooth scrolls,
                // so pauseOnFling applies to both.
                case RecyclerView.ScrollStateSettling:

                    if (pauseOnFling)
                    {
                        glide.PauseRequests();
                    }

                    break;
            }
        }
    }
}
