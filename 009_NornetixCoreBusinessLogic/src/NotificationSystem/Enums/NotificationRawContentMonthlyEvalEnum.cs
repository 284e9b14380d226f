/*
 * Lists the keys for the raw notification content of monthly evaluations.
 */
namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks> Such values could be found at Common/Infrastructure.BusinessObjects/NotificationSystem/NotificationHelper.cs <br/>
    /// and supposed to be in DB`s USR_User_Notification_Data_xxx table </remarks>
    public enum NotificationRawContentMonthlyEvalEnum : int
    {
        /// <summary>
        /// No member has an explicit value, so they number from 0 in declaration order:
        /// EvaluationFromActionUserId is 0 and EvaluationMessageHtmlSubject is 20. Inserting or
        /// reordering a member shifts every later value.
        /// </summary>
        EvaluationFromActionUserId,
        EvaluationResidentId,
        EvaluationFacultyId,
        EvaluationId,
        /// <summary>
        /// This member is 4 here, while the same name is 1 in NotificationRawContentMseEnum.
        /// </summary>
        EvaluationMessageTitle,
        EvaluationMessageSubject,
        EvaluationMessageEmail,
        EvaluationGroupId,
        EvaluationGroupName,
        EvaluationGroupShortName,
        EvaluationMonthOfYear,
        EvaluationDueDate,
        EvaluationFacultyActionLink,
        EvaluationFacultyPrimaryPassGroupId,
        EvaluationResidentActionLink,
        EvaluationDeclineActionLink,
        EvaluationToActionUserId,
        EvaluationResidentProfilePicture,
        EvaluationFacultyProfilePicture,
        EvaluationType,
        EvaluationMessageHtmlSubject

    }
}
