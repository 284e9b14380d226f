/*
 * An image row that remembers its adapter position and passes it to TopicMediaItemClick on tap,
 * sized by the topic image height dimension.
 */
using System;
using Android.Views;
using Nornetix.UI.Droid.Adapters.Dashboard;

namespace Nornetix.UI.Droid.Adapters.Topics;

public class TopicImageRecyclerViewHolder : ImageRecyclerViewHolder
{
	public Action<int> TopicMediaItemClick;
    private int? position;

	public TopicImageRecyclerViewHolder(View view)
        : base(view)
    {
        parentDimensionId = Resource.Dimension.topic_image_height;
    }

    protected override void ImageView_Click(object sender, EventArgs e)
    {
        // A holder not yet bound through SetImageByUrl has no position, so its taps are ignored.
        if (position.HasValue)
        {
            TopicMediaItemClick?.Invoke(position.Value);
        }
    }

    public void SetImageByUrl(string url, int position)
    {
        this.position = position;
        base.SetImageByUrl(url, null);
    }
}
