using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidSwipeLayout;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Framework.Recycling;
using Math = System.Math;

namespace Nornetix.UI.Droid.Features.StudyPlans
{ 
    /// <summary>
    /// A swipeable topic row whose progress preview fades out as the row is swiped open.
    /// </summary>
    public class TopicItemHolder : RecyclerView.ViewHolder, IRecycledObserver, IDecoratedItem
    {
        private readonly View preview;
        private readonly TextView title;
        
        private readonly SimpleProgressIndicator topicProgressIndicator;
        private readonly ProgressPreview topicProgressPreview;
        
        private readonly SimpleProgressIndicator questionsProgressIndicator;
        private readonly ProgressPreview questionsProgressPreview;

        private TopicItemHolder(View itemView) : base(itemView)
        {
            title = itemView.FindViewById<TextView>(Resource.Id.title);

            topicProgressIndicator = itemView.FindViewById<SimpleProgressIndicator>(Resource.Id.topicProgressIndicator);
            topicProgressPreview = itemView.FindViewById<ProgressPreview>(Resource.Id.topicProgressPreview);

            topicProgressIndicator.ProgressColors = ProgressColors.Topic;
            topicProgressPreview.ProgressColors = ProgressColors.Topic;

            questionsProgressIndicator = itemView.FindViewById<SimpleProgressIndicator>(Resource.Id.questionsProgressIndicator);
            questionsProgressPreview = itemView.FindViewById<ProgressPreview>(Resource.Id.questionsProgressPreview);
            
            questionsProgressIndicator.ProgressColors = ProgressColors.Question;
            questionsProgressPreview.ProgressColors = ProgressColors.Question;

            // Clicks go to the front panel only, so taps on the revealed back panel do not open
            // the topic.
            itemView.FindViewById(Resource.Id.front)!.Click += (sender, args) => { OnClick?.Invoke(); };
            Separator = itemView.FindViewById(Resource.Id.separator);
            
            preview = itemView.FindViewById(Resource.Id.preview);

            // The layout root must itself be a SwipeLayout, or this cast throws when the holder is
            // created.
            SwipeLayout = (SwipeLayout) itemView;
            SwipeLayout.SetShowMode(SwipeLayout.ShowMode.LayDown);
            // Opened and Closed pin the alpha to its end values in case the last Update stopped
            // short of the edge.
            SwipeLayout.Opened += (sender, args) => { preview.Alpha = 0; };
            SwipeLayout.Closed += (sender, args) => { preview.Alpha = 1; };
            // Fades the preview linearly over its own width, clamped to 0..1; e.g. width 200 and
            // offset -50 gives alpha 0.75. A zero-width preview makes max 0, so the division
            // yields NaN or infinity.
            SwipeLayout.Update += (sender, args) =>
            {
                var max = preview.Width * 1.0f;
                var offset = Math.Min(Math.Abs(args.LeftOffset), max);
                var phase = 1f - offset / max;
                preview.Alpha = phase;
            };
        }

        public SwipeLayout SwipeLayout { get; }
        public System.Action OnClick { get; set; }
        public View Separator { get; }
        
        public void Bind(DayTopic data)
        {
            title.Text = data.Topic.Title;
            questionsProgressIndicator.Text = data.QuestionsCount.ToString();
            BindProgress(data);
        }

        /// <summary>
        /// Can be called alone to refresh progress without rebinding title or question count.
        /// </summary>
        public void BindProgress(DayTopic data)
        {
            topicProgressIndicator.Value = data.TopicProgress;
            topicProgressPreview.Value = data.TopicProgress;

            // Invisible rather than Gone keeps the row layout steady whether or not question
            // progress exists.
            var progressVisibility = data.QuestionsProgress.HasValue ? ViewStates.Visible : ViewStates.Invisible;
            questionsProgressIndicator.Visibility = progressVisibility;
            questionsProgressPreview.Visibility = progressVisibility;
            questionsProgressIndicator.Value = data.QuestionsProgress;
            questionsProgressPreview.Value = data.QuestionsProgress;
        }
        
        /// <summary>
        /// A recycled holder may still be swiped open; closing without animation and restoring
        /// alpha keeps the next bound row from appearing open or faded.
        /// </summary>
        public void OnRecycle()
        {
            SwipeLayout.Close(false);
            preview.Alpha = 1;
        }

        public static TopicItemHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_topic, parent, false);
            return new TopicItemHolder(view);
        }
    }
}
