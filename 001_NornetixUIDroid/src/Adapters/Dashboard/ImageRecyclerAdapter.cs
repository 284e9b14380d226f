/*
 * Shows image urls in a RecyclerView, with one inflated recycler_image holder each, and sets each
 * holder's tap action to call MediaItemClick with its url. SetMedia swaps in the urls of new media
 * and redraws the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Adapters.Dashboard
{
    /// <summary>
    /// Horizontal strip of images loaded by url; a tap hands the tapped image's url to MediaItemClick.
    /// </summary>
    public class ImageRecyclerAdapter : RecyclerView.Adapter
    {
        protected IEnumerable<string> images;

        public Action<string> MediaItemClick;

        public ImageRecyclerAdapter(IEnumerable<string> images, Action<string> mediaItemClick)
        {
            this.images = images ?? Enumerable.Empty<string>();
            MediaItemClick = mediaItemClick;
        }

        public ImageRecyclerAdapter(IEnumerable<MediaItem> media)
            : this(ToUrls(media), null)
        {
        }

        public override int ItemCount => images.Count();

        public void SetMedia(IEnumerable<MediaItem> media)
        {
            images = ToUrls(media);
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var url = images.ElementAt(position);
            var imageHolder = (ImageRecyclerViewHolder)holder;
            // The url is captured at each bind, so a recycled holder reports the item it now
            // shows; MediaItemClick is read at tap time, so a handler set after binding still
            // works.
            imageHolder.Click = () => MediaItemClick?.Invoke(url);
            imageHolder.SetImageByUrl(url, null);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new ImageRecyclerViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.recycler_image, parent, false));
        }

        private static IEnumerable<string> ToUrls(IEnumerable<MediaItem> media)
        {
            // Null media gives an empty list, and the list lets Count and ElementAt index
            // directly.
            return media?.Select(m => m.Url).ToList() ?? new List<string>();
        }
    }
}
