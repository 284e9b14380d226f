/*
 * Derives the survey step's state from a tracker view model. A POCL tracker shows Passed once it
 * is completed and not waiting for a survey. A CME SAE tracker shows ActiveMarked while waiting,
 * otherwise Passed if completed. All other cases keep StepState's default.
 */
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.StepStates
{
    public class SurveyStepState
    {
        public SurveyStepState(TrackerViewModel viewModel)
        {
            if (viewModel is PoclTrackerViewModel pocl)
            {
                if (pocl.Completed && !pocl.WaitingSurvey)
                {
                    Value = StepState.Passed;
                }
            }
            else if (viewModel is CmeSaeTrackerViewModel cmesae)
            {
                if (cmesae.WaitingSurvey)
                {
                    Value = StepState.ActiveMarked;
                }
                else if (cmesae.Completed)
                {
                    Value = StepState.Passed;
                }
            }
        }

        public StepState Value { get; }
    }
}
