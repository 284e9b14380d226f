// Stand-in of Glide for this project: com.bumptech.glide.RequestManager, which starts image
// requests and can pause them (while a list scrolls).
using Android.Graphics.Drawables;

namespace Bumptech.Glide
{
    public class RequestManager : Java.Lang.Object
    {
        internal RequestManager(Android.Content.Context context) => Context = context;

        internal Android.Content.Context Context { get; }

        public bool IsPaused { get; private set; }

        /// <summary>
        /// Only a flag in this stub: requests made while paused still finish at once, unlike Glide,
        /// which holds them until resumed.
        /// </summary>
        public void PauseRequests() => IsPaused = true;

        public void ResumeRequests() => IsPaused = false;

        public RequestBuilder Load(string model) => new RequestBuilder(this, model, false);

        public RequestBuilder Load(Android.Net.Uri model) => new RequestBuilder(this, model?.ToString(), false);

        public RequestBuilder Load(Drawable drawable) => new RequestBuilder(this, drawable, false);

        public RequestBuilder Load(int resourceId) => new RequestBuilder(this, resourceId, false);

        public RequestBuilder AsBitmap() => new RequestBuilder(this, null, true);

        public RequestBuilder AsDrawable() => new RequestBuilder(this, null, false);

        public void Clear(Android.Views.View view)
        {
            if (view is Android.Widget.ImageView image)
                image.SetImageDrawable(null);
        }
    }
}
