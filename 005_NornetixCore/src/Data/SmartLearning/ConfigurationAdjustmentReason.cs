/*
 * Reasons for adjusting a configuration, with Unspecified as the zero value.
 */
namespace Nornetix.Core.Data.SmartLearning;

public enum ConfigurationAdjustmentReason
{
    Unspecified = 0,
    LearningGoalsUpdate = 1,
    ScheduledReview = 2
}
