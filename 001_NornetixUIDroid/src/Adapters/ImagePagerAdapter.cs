/*
 * Pages through images, backed either by an ImageDescriptor array or by a MediaItem sequence, and
 * gives each page a TopicImageFragment. The constructor that is called sets the flag that chooses
 * the source, and both Count and GetItem read that flag.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Fragments;
using Newtonsoft.Json;

namespace Nornetix.UI.Droid.Adapters
{
    public class ImagePagerAdapter : FragmentStatePagerAdapter
    {
        private readonly ImageDescriptor[] _images;

        private readonly IEnumerable<MediaItem> mediaItems;

        /// <summary>
        /// Set only in the constructors; true means mediaItems is the source and _images stays
        /// null.
        /// </summary>
        private readonly bool useMediaItemCollection = false;

        public ImagePagerAdapter(FragmentManager fragmentManager, ImageDescriptor[] images) : base(fragmentManager)
        {
            useMediaItemCollection = false; 
            _images = images ?? new ImageDescriptor[0];
        }

        public ImagePagerAdapter(FragmentManager fragmentManager, IEnumerable<MediaItem> images) : base(fragmentManager)
        {
            useMediaItemCollection = true;
            mediaItems = images ?? Enumerable.Empty<MediaItem>();
        }

        /// <summary>
        /// For the MediaItem source, Count() walks the sequence on every call unless it is a
        /// collection.
        /// </summary>
        public override int Count => useMediaItemCollection ? mediaItems.Count() : _images.Length;

        public override Fragment GetItem(int position)
        {
            TopicImageFragment f = new TopicImageFragment();
            Bundle p = new Bundle();
            // The item travels to the fragment as a JSON string under the "image" key, and
            // "useMediaItem" records which of the two types that JSON holds.
            var imageJson = useMediaItemCollection ?
                JsonConvert.SerializeObject(mediaItems.ElementAt(position)) :
                JsonConvert.SerializeObject(_images[position]);
            p.PutString("image", imageJson);
            p.PutBoolean("useMediaItem", useMediaItemCollection);
            f.Arguments = p;
            return f;
        }
    }
}
