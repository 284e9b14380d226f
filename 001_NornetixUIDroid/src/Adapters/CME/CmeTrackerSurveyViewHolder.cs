/*
 * Drives one survey-or-certificate tracker row from either a CME tracker or a POCL tracker view
 * model. It records which kind the row shows and hands the view a TrackerItemViewModel built as a
 * survey or certificate entry.
 */
using Android.Views;
using Java.Lang;
using Nornetix.Core.Presentation.Groups;

namespace Nornetix.UI.Droid.Adapters.CME
{
    public class CmeTrackerSurveyViewHolder : Java.Lang.Object
    {
        private readonly CmeSurveyOrCertificateItemView itemView;
        private bool isSurvey;

        public CmeTrackerSurveyViewHolder(CmeSurveyOrCertificateItemView view)
        {
            itemView = view;
        }

        public void UpdateData(CmeSaeTrackerViewModel viewModel, bool isSurvey)
        {
            this.isSurvey = isSurvey;

            // Only the CME overload can hide the row, when a survey row is asked for but the model
            // has no survey. The POCL overload always shows it.
            if (isSurvey && !viewModel.HasSurvey)
            {
                itemView.Visibility = ViewStates.Gone;
                return;
            }

            itemView.Visibility = ViewStates.Visible;
            Update(viewModel);
        }

        public void UpdateData(PoclTrackerViewModel viewModel, bool isSurvey)
        {
            itemView.Visibility = ViewStates.Visible;
            this.isSurvey = isSurvey;
            Update(viewModel);
        }

        /// <summary>
        /// Takes the common TrackerViewModel type, so both overloads pass their models here. The
        /// isSurvey field set just before chooses the entry kind.
        /// </summary>
        private void Update(TrackerViewModel viewModel)
        {
            itemView.Set(isSurvey
                ? Core.Presentation.Groups.Steps.TrackerItemViewModel.Survey(viewModel)
                : Core.Presentation.Groups.Steps.TrackerItemViewModel.Certificate(viewModel));
        }
    }
}
