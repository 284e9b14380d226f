/*
 * Two view holders bind dashboard data into Android views: one shows a section heading, and the
 * other shows an evaluation row whose visible text depends on the evaluation status. Each caches
 * its child views in Initialize, so Initialize must run before UpdateData. Each also remembers the
 * last model passed to UpdateData and answers IsThisIsCurrentModel by comparing against it. The
 * row holder forwards taps on its root view to the settable OnClick delegate.
 */
using Java.Lang;

using Android.Views;
using Android.Widget;

using Nornetix.Core.Presentation.Evalmaster.Dashboard;
using Nornetix.UI.Droid.Adapters.Base;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;

namespace Nornetix.UI.Droid.Adapters.PASS.Evalmaster
{
    public class EvalmasterGroupViewHolder : Java.Lang.Object, IViewHolder<DashboardSection>
    {
        private TextView title;

        private DashboardSection currentModel;

        public void Initialize(View view)
        {
            title = view.FindViewById<TextView>(Resource.Id.sectionTitleText);
        }

        public bool IsThisIsCurrentModel(DashboardSection model)
        {
            // True only for the model last given to UpdateData; before any UpdateData,
            // currentModel is null, so a non-null model yields false.
            return currentModel == model;
        }

        public void UpdateData(DashboardSection model)
        {
            currentModel = model;
            title.Text = model.Title;
        }
    }

    public class NotRequestedEvalmasterRowViewHolder : Java.Lang.Object, IViewHolder<DashboardItem>
    {
        private DashboardItem currentModel;

        private TextView title;
        private TextView description;
        private TextView upcomingMessage;

        public System.Action OnClick { get; set; }

        public void Initialize(View view)
        {
            title = view.FindViewById<TextView>(Resource.Id.sectionTitleText);
            description = view.FindViewById<TextView>(Resource.Id.description);
            upcomingMessage = view.FindViewById<TextView>(Resource.Id.upcomingMessage);

            // OnClick is read at tap time, so assigning it after Initialize still takes effect;
            // while it is null, a tap does nothing.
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

            // All three texts are set before visibility is chosen, so hidden views still carry the
            // current model's values.
            this.title.Text = model.Kind;
            this.description.Text = model.TimeFrame;
            this.upcomingMessage.Text = model.UpcomingMessage;

            // Upcoming shows only the upcoming message, Missed shows the kind and time frame, and
            // any other status hides all three views, which leaves the row with no visible text.
            if (model.Status == EvaluationStatus.Upcoming)
            {
                title.Visibility = ViewStates.Gone;
                description.Visibility = ViewStates.Gone;
                upcomingMessage.Visibility = ViewStates.Visible;
            }
            else if (model.Status == EvaluationStatus.Missed)
            {
                title.Visibility = ViewStates.Visible;
                description.Visibility = ViewStates.Visible;
                upcomingMessage.Visibility = ViewStates.Gone;
            }
            else
            {
                title.Visibility = ViewStates.Gone;
                description.Visibility = ViewStates.Gone;
                upcomingMessage.Visibility = ViewStates.Gone;
            }
        }
    }
}
