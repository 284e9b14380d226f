/*
 * Enumerates procedure skill statuses, extra status detail and user action kinds, all numbered
 * from 1.
 */
namespace Nornetix.Core.BusinessLogic.Common
{
    public enum ProcedureSkillStatus
    {
        Target = 1,
        Entered = 2,
        Graded = 3,
        Approved = 4,
        Closed = 5,
        Out = 6,
        NotAttempted = 7,
        Pass = 8,
        Machine = 9,
    }

    public enum ProcedureSkillStatusSubInfo
    {
        /// <summary>
        /// None is 1, not 0, so default(ProcedureSkillStatusSubInfo) is not None.
        /// </summary>
        None = 1,
        GradedAsZero = 2
    }

    public enum ProcedureSkillUserActionTypeEnum
    {
        ReadSteps = 1,
        WatchVideo = 2,
        ReadArticles = 3,
        TakeQuiz = 4,
        SelfMastery = 5,
        FacultyEvaluation = 6,
        Reviewed = 7,
        SelfMasteryEvidence = 8
    }
}
