// Stand-in of Glide for this project: com.bumptech.glide.RequestBuilder. Into shows the request's
// result at once: a drawable given to Load as it is; for a URL or resource, a GlideDrawable naming
// it (with the requested size), or the fallback/error drawable when there is nothing to load. A
// bitmap request gives a bitmap of the requested size.
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Bumptech.Glide.Request.Target;

namespace Bumptech.Glide
{
    public class RequestBuilder : Java.Lang.Object
    {
        readonly RequestManager manager;
        readonly bool asBitmap;
        object model;
        int width = -1;
        int height = -1;
        int fallback;
        int error;
        int placeholder;

        internal RequestBuilder(RequestManager manager, object model, bool asBitmap)
        {
            this.manager = manager;
            this.model = model;
            this.asBitmap = asBitmap;
        }

        public RequestBuilder Load(string url) => With(url);

        public RequestBuilder Load(Android.Net.Uri uri) => With(uri?.ToString());

        public RequestBuilder Load(Drawable drawable) => With(drawable);

        public RequestBuilder Load(int resourceId) => With(resourceId);

        RequestBuilder With(object newModel)
        {
            model = newModel;
            return this;
        }

        public RequestBuilder Override(int size) => Override(size, size);

        public RequestBuilder Override(int width, int height)
        {
            this.width = width;
            this.height = height;
            return this;
        }

        /// <summary>
        /// Kept but never shown in this stub, since Into gives the result at once; Glide shows the
        /// placeholder while loading.
        /// </summary>
        public RequestBuilder Placeholder(int resourceId)
        {
            placeholder = resourceId;
            return this;
        }

        public RequestBuilder Error(int resourceId)
        {
            error = resourceId;
            return this;
        }

        public RequestBuilder Fallback(int resourceId)
        {
            fallback = resourceId;
            return this;
        }

        /// <summary>
        /// These crop and animation options are ignored here, unlike Glide, which transforms the
        /// image.
        /// </summary>
        public RequestBuilder CenterCrop() => this;

        public RequestBuilder CircleCrop() => this;

        public RequestBuilder FitCenter() => this;

        public RequestBuilder DontAnimate() => this;

        Drawable Result()
        {
            var resources = manager.Context?.Resources ?? Android.Content.Res.Resources.System;
            return model switch
            {
                Drawable drawable => drawable,
                int id when id != 0 => resources.GetDrawable(id),
                string url when !string.IsNullOrEmpty(url) => new GlideDrawable(url, width, height),
                _ => fallback != 0 ? resources.GetDrawable(fallback) : error != 0 ? resources.GetDrawable(error) : null,
            };
        }

        public ImageView Into(ImageView view)
        {
            view.SetImageDrawable(Result());
            return view;
        }

        public CustomTarget Into(CustomTarget target)
        {
            var result = Result();
            if (result == null)
            {
                target.OnLoadFailed(null);
                return target;
            }
            // The bitmap is blank in this stub, at the requested or intrinsic size and at least 1
            // by 1, where Glide decodes the image into it.
            Java.Lang.Object resource = asBitmap
                ? Bitmap.CreateBitmap(Math.Max(1, width > 0 ? width : result.IntrinsicWidth), Math.Max(1, height > 0 ? height : result.IntrinsicHeight), Bitmap.Config.Argb8888)
                : result;
            target.OnResourceReady(resource, null);
            return target;
        }
    }

    // What Glide shows for a URL: the URL, at the requested size.
    public sealed class GlideDrawable : Drawable
    {
        readonly int width;
        readonly int height;

        internal GlideDrawable(string url, int width, int height)
        {
            Url = url;
            this.width = width;
            this.height = height;
        }

        public string Url { get; }

        public override int IntrinsicWidth => width;

        public override int IntrinsicHeight => height;
    }
}
