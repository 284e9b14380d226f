using Android.Views;
using Android.Widget;

using Nornetix.Core.Presentation.Evalmaster.Dashboard;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Adapters.PASS.Evalmaster
{
    /// <summary>
    /// Dashboard row for a requested evaluation: its kind, time frame, state and average score.
    /// </summary>
    public class EvalmasterRowViewHolder : Java.Lang.Object, IViewHolder<DashboardItem>
    {
        private DashboardItem currentModel;

        private TextView title;
        private TextView description;
        private TextView state;
        private TextView score;

        public System.Action OnClick { get; set; }

        public void Initialize(View view)
        {
            title = view.FindViewById<TextView>(Resource.Id.sectionTitleText);
            description = view.FindViewById<TextView>(Resource.Id.description);
            state = view.FindViewById<TextView>(Resource.Id.evaluationState);
            score = view.FindViewById<TextView>(Resource.Id.evaluationScore);

            // Attached once per view; OnClick is read at click time, so a rebound row opens the
            // item it now shows.
            view.Click += (sender, args) =>
            {
                OnClick?.Invoke();
            };
        }

        public bool IsThisIsCurrentModel(DashboardItem model)
        {
            return currentModel == model;
        }

        public void UpdateData(DashboardItem model)
        {
            currentModel = model;

            title.Text = model.Kind;
            description.Text = model.TimeFrame;
            state.Text = model.State;
            score.Text = model.AverageScore;
        }
    }
}
