// Stand-in of Glide for this project: com.bumptech.glide.request.target.CustomTarget, code
// receiving a request's result.
using Android.Graphics.Drawables;

namespace Bumptech.Glide.Request.Target
{
    public abstract class CustomTarget : Java.Lang.Object
    {
        protected CustomTarget()
        {
        }

        /// <summary>
        /// Width and height are dropped here, where Glide's CustomTarget loads at that size.
        /// </summary>
        protected CustomTarget(int width, int height)
        {
        }

        public abstract void OnResourceReady(Java.Lang.Object resource, Bumptech.Glide.Request.Transition.ITransition transition);

        public abstract void OnLoadCleared(Drawable placeholder);

        public virtual void OnLoadFailed(Drawable errorDrawable)
        {
        }

        public virtual void OnLoadStarted(Drawable placeholder)
        {
        }
    }
}
