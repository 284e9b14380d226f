/*
 * Wraps the video card layout in a RelativeLayout so it can be used as a standalone view. All data
 * display is handed to a VideoViewHolder, and the last index assigned to the card is kept in a
 * replaying stream.
 */
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Adapters;
using Nornetix.UI.Droid.Adapters.Video;
using System.ComponentModel;
using System.Reactive.Subjects;
using Container = Nornetix.CrossCutting.ObjectFactory;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public class VideoCardView : Android.Widget.RelativeLayout, IIndexedView, IView
    {
        private readonly VideoViewHolder holder;
        /// <summary>
        /// Replays only the most recent index, so a subscriber that arrives after the index is set
        /// still receives it.
        /// </summary>
        private readonly ReplaySubject<int> currentIndex = new ReplaySubject<int>(1);

        public VideoCardView(Context context) : base(context)
        {
            // The layout is inflated with this as parent only for its layout parameters, since
            // attachToRoot is false. It is then added explicitly, stretched to the parent's width.
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.nornetix_catalogue_video_card_item, this, false);
            holder = new VideoViewHolder();
            holder.Initialize(view);
            view.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
        }

        /// <summary>
        /// Without goToDetailsOnClick the card leaves taps to the list holding it (a search result
        /// picks the video); with it, a tap opens the video.
        /// </summary>
        public void Bind(VideoBrief model, bool goToDetailsOnClick = false)
        {
            holder.UpdateData(model, goToDetailsOnClick);
        }

        public void Bind(ExternalVideoDetails model, bool goToDetailsOnClick = false)
        {
            // External videos are converted into a VideoBrief so the holder works with a single
            // model type.
            holder.UpdateData(VideoBrief.CreateFrom(model), goToDetailsOnClick);
        }

        public Android.Views.View Self => this;
        public ReplaySubject<int> CurrentIndex
        {
            get
            {
                return currentIndex;
            }
        }
    }
}
