using Android.Content;
using Android.Util;
using Android.Widget;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Features.SmartLearning
{
    /// <summary>
    /// The done and due counts shown on a smart learning screen: for each group of activities
    /// (questions, cards) its title, its done and due counts and the items due and done by kind,
    /// with its View and Take buttons.
    /// </summary>
    public class DoneDueView : LinearLayout
    {
        public DoneDueView(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public DoneDueView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// Shows the groups given (a null one is left out); Take is enabled unless busy.
        /// </summary>
        public void Show(bool busy, params Core.Presentation.SmartLearning.Activities[] groups)
        {
            RemoveAllViews();
            foreach (var group in groups)
            {
                if (group == null)
                {
                    continue;
                }

                AddView(new TextView(Context) { Text = group.Title });
                AddView(new TextView(Context) { Text = Context.GetString(Resource.String.user_dashboard_counts, group.DoneCount, group.Count, group.DueCount) });
                AddView(new TextView(Context) { Text = Context.GetString(Resource.String.done_due_due, Items(group.DueContentCounts)) });
                AddView(new TextView(Context) { Text = Context.GetString(Resource.String.done_due_done, Items(group.DoneContentCounts)) });
                var view = new Button(Context) { Text = Context.GetString(Resource.String.user_dashboard_view), Enabled = group.ViewActivities != null };
                view.Click += (_, _) => group.ViewActivities?.Execute(null);
                AddView(view);
                var take = new Button(Context) { Text = Context.GetString(Resource.String.user_dashboard_take), Enabled = !busy && group.TakeScheduledItems != null };
                take.Click += (_, _) => group.TakeScheduledItems?.ExecuteIfNotRunning();
                AddView(take);
            }
        }

        /// <summary>
        /// The kinds with a count, e.g. "2 questions, 1 videos", or "none".
        /// </summary>
        private string Items(Core.Presentation.SmartLearning.Activities.ContentCounts counts)
        {
            var items = new[]
            {
                (Count: (int)counts.Questions, Text: Resource.String.done_due_questions),
                (Count: (int)counts.Cards, Text: Resource.String.done_due_cards),
                (Count: (int)counts.Articles, Text: Resource.String.done_due_articles),
                (Count: (int)counts.Videos, Text: Resource.String.done_due_videos),
                (Count: (int)counts.Cases, Text: Resource.String.done_due_cases),
                (Count: (int)counts.Exams, Text: Resource.String.done_due_exams),
            }.Where(x => x.Count > 0).Select(x => Context.GetString(x.Text, x.Count)).ToList();
            return items.Count > 0 ? string.Join(", ", items) : Context.GetString(Resource.String.done_due_none);
        }
    }
}
