/*
 * Supplies a pager with one media fragment per page by laying four arrays end to end: question
 * images, question videos, response images, then response videos. The constructor computes
 * cumulative end offsets once, and GetItem uses them to map a page position to an array and an
 * index. The response pages are counted only while ResponseExpand is set.
 */
using AndroidX.Fragment.App;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.UI.Droid.Fragments.QBank.TestExecution;

namespace Nornetix.UI.Droid.Adapters.QBank.TestExecution
{
    public class MediaPagerAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// Switching this changes only Count; the arrays and the end offsets stay fixed.
        /// </summary>
        public bool ResponseExpand;
        private readonly QuestionImage[] images;
        private readonly QuestionImage[] responseImages;
        private readonly QuestionVideo[] videos;
        private readonly QuestionVideo[] responseVideos;

        private int imagesEnd;
        private int videosEnd;
        private int responseImagesEnd;
        private int responseVideosEnd;

        public MediaPagerAdapter(FragmentManager fm, QuestionImage[] images, QuestionImage[] responseImages, QuestionVideo[] videos, QuestionVideo[] responseVideos) : base(fm)
        {
            this.images = images;
            this.responseImages = responseImages;
            this.videos = videos;
            this.responseVideos = responseVideos;

            // Each end is cumulative and exclusive: with 2 images, 1 video, 3 response images and
            // no response videos, the ends are 2, 3, 6 and 6.
            imagesEnd = GetCount(images);
            videosEnd = imagesEnd + GetCount(videos);
            responseImagesEnd = videosEnd + GetCount(responseImages);
            responseVideosEnd = responseImagesEnd + GetCount(responseVideos);
        }

        public override int Count
        {
            get
            {
                if (ResponseExpand)
                {
                    return responseVideosEnd;
                }

                return videosEnd;
            }
        }

        /// <summary>
        /// Using the example ends 2, 3 and 6, position 4 fails the first two checks and lands in
        /// responseImages at index 4 - 3 = 1.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            if (position < imagesEnd)
            {
                return new MediaFragment(images[position]);
            }

            if (position < videosEnd)
            {
                return new MediaFragment(videos[position - imagesEnd]);
            }

            if (position < responseImagesEnd)
            {
                return new MediaFragment(responseImages[position - videosEnd]);
            }

            return new MediaFragment(responseVideos[position - responseImagesEnd]);
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // Reporting that no page keeps its place makes the pager rebuild every fragment on
            // refresh, so a change to ResponseExpand is shown.
            return PositionNone;
        }

        private static int GetCount(System.Array arr)
        {
            // A null array adds zero pages instead of throwing.
            return arr?.Length ?? 0;
        }
    }
}
