/*
 * Shows topic images in a RecyclerView using the base image adapter, but creates
 * TopicImageRecyclerViewHolder rows that report taps by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Adapters.Dashboard;

namespace Nornetix.UI.Droid.Adapters.Topics;

public class TopicImageRecyclerAdapter : ImageRecyclerAdapter
{
    public Action<int> TopicMediaItemClick;

    public TopicImageRecyclerAdapter(IEnumerable<string> images)
        : base(images, null)
    {
    }

    /// <summary>
    /// The position is passed to the holder so a tap can report which image was chosen.
    /// </summary>
    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        ((TopicImageRecyclerViewHolder)holder).SetImageByUrl(images.ElementAt(position), position);
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        // The callback is copied into each holder when it is created, so reassigning
        // TopicMediaItemClick later does not reach existing holders.
        return new TopicImageRecyclerViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.topic_image, parent, false))
        {
            TopicMediaItemClick = TopicMediaItemClick
        };
    }
}
