using System;
using Android.Widget;
using Bumptech.Glide;

namespace Nornetix.UI.Droid.Helpers
{
    /// <summary>
    /// Loads pictures from the server into image views.
    /// </summary>
    public static class ImageViewExtensions
    {
        /// <summary>
        /// An empty url clears the image; onLoaded runs once the picture is in.
        /// </summary>
        public static void GetImageBitmapFromUrl(this ImageView imageView, string url, Action onLoaded = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                imageView.SetImageDrawable(null);
                return;
            }

            Glide.With(imageView.Context).Load(url).Into(imageView);
            onLoaded?.Invoke();
        }

        /// <summary>
        /// Shows the default drawable where there is no url (none when it is 0).
        /// </summary>
        public static void SetImageBitmapFromUrlOrDefault(this ImageView imageView, string url, int defaultResourceId = 0)
        {
            Glide.With(imageView.Context).Load(url).Fallback(defaultResourceId).Error(defaultResourceId).Into(imageView);
        }

        /// <summary>
        /// Cancels the load still pending for the view, so a late picture does not land on a
        /// reused row.
        /// </summary>
        public static void CancelImageDisplayTask(this ImageView imageView)
        {
            Glide.With(imageView.Context).Clear(imageView);
        }

        /// <summary>
        /// A user's photo; without one, the person placeholder.
        /// </summary>
        public static void DisplayUserAvatar(this ImageView imageView, string url)
        {
            imageView.SetImageBitmapFromUrlOrDefault(url, Resource.Drawable.ic_person_placeholder);
        }
    }
}
