/*
 * Lists video briefs in an endlessly loading collection, inflating each row from the video item
 * layout.
 */
using Nornetix.Core.Data.Videos;
using Nornetix.UI.Droid.Adapters.Video;

namespace Nornetix.UI.Droid.Fragments.Video
{
    public class VideoCollectionFragment : InfiniteCollectionFragment<VideoBrief, VideoViewHolder>
    {
        protected override int ItemLayoutId => Resource.Layout.VideoItems_Layout;

    }
}
