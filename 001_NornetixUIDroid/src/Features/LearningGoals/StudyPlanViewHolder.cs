using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.Presentation.LearningGoals;

namespace Nornetix.UI.Droid.Features.LearningGoals
{
    /// <summary>
    /// One study plan: logo and title, checked when it is the chosen focus; a tap makes it the new
    /// focus.
    /// </summary>
    public class StudyPlanViewHolder : RecyclerView.ViewHolder
    {
        private StudyPlanGroupBrief plan;
        private LearningGoalsCurrentFocusViewModel viewModel;

        public StudyPlanViewHolder(View itemView) : base(itemView)
        {
            Logo = itemView.FindViewById<ImageView>(Resource.Id.logo);
            Title = itemView.FindViewById<TextView>(Resource.Id.title);
            Check = itemView.FindViewById<ImageView>(Resource.Id.check);

            itemView.Click += (sender, args) =>
            {
                if (plan == null)
                    return;

                viewModel.ChangeCurrentFocus(plan.StudyPlanSubTypeId, plan.StudyPlanId);
                // The focus change raises no notification, so the rows are redrawn here to move
                // the check mark.
                BindingAdapter?.NotifyDataSetChanged();
            };
        }

        public ImageView Logo { get; }
        public TextView Title { get; }
        public ImageView Check { get; }

        public void SetValue(StudyPlanGroupBrief plan, LearningGoalsCurrentFocusViewModel viewModel)
        {
            this.plan = plan;
            this.viewModel = viewModel;

            Title.Text = plan.StudyPlanTitle;
            Glide.With(Logo).Load(plan.StudyPlanGroupLogo).Into(Logo);

            var focus = viewModel.NewFocus ?? viewModel.CurrentFocus;
            Check.Visibility = focus?.Id == plan.StudyPlanId ? ViewStates.Visible : ViewStates.Invisible;
        }

        public static StudyPlanViewHolder Create(ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context)!.Inflate(Resource.Layout.item_study_plan, parent, false);
            return new StudyPlanViewHolder(view);
        }
    }
}
