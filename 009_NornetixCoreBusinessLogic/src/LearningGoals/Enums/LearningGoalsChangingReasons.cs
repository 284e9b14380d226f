namespace Nornetix.Core.BusinessLogic.LearningGoals.Enums
{
    /// <summary>
    /// Why the current focus plan changes, sent as changingReasonId; the app only sends Other.
    /// </summary>
    public enum LearningGoalsChangingReasons
    {
        Other = 1
    }
}
