/*
 * Messenger payload asking LearningGoalsViewModel to switch the current focus to the study plan
 * with this id.
 */
namespace Nornetix.Core.Presentation.LearningGoals
{
    public class NeedToChangeCurrentFocusMessage
    {
        public int NewStaudyPlanId { get; set; }
    }
}
