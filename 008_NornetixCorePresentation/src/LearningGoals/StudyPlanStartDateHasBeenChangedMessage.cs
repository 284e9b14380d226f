/*
 * Messenger payload carrying the new start date of a study plan.
 */
using System;
namespace Nornetix.Core.Presentation.LearningGoals
{
    public class StudyPlanStartDateHasBeenChangedMessage
    {
        public DateTime NewStartDate { get; set; }
    }
}
