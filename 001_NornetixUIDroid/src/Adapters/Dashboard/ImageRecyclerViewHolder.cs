/*
 * Holds one image row. SetImageByUrl first sets the image's height to the dimension resource in
 * pixels and then loads the url into the ImageView; a tap on the image calls Click.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Adapters.Dashboard
{
    /// <summary>
    /// One image of an image strip; the image is sized to the height named by parentDimensionId.
    /// </summary>
    public class ImageRecyclerViewHolder : RecyclerView.ViewHolder
    {
        protected int parentDimensionId = Resource.Dimension.recycler_image_height;
        protected ImageView imageView;

        public Action Click;

        public ImageRecyclerViewHolder(View view)
            : base(view)
        {
            imageView = view.FindViewById<ImageView>(Resource.Id.recyclerImageItem);
            imageView.Click += ImageView_Click;
        }

        protected virtual void ImageView_Click(object sender, EventArgs e)
        {
            Click?.Invoke();
        }

        public void SetImageByUrl(string url, Action onLoaded)
        {
            var height = ItemView.Resources.GetDimensionPixelSize(parentDimensionId);
            var layoutParams = imageView.LayoutParameters;
            // With no layout params yet, the height is left as it is; assigning the params back
            // makes the view apply the new height.
            if (layoutParams != null)
            {
                layoutParams.Height = height;
                imageView.LayoutParameters = layoutParams;
            }

            imageView.GetImageBitmapFromUrl(url, onLoaded);
        }
    }
}
