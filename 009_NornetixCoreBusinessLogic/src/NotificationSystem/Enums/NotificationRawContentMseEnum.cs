/*
 * Lists the keys for the raw notification content of MSE evaluations, with explicit values 0
 * through 22, so each number stays fixed whatever the declaration order.
 */
namespace Nornetix.Core.BusinessLogic.NotificationSystem.Enums
{
    /// <remarks> Such values could be found at Tests/BusinessLogic.IntegrationTests/Notifications/Data/MessageDataMock.cs <br/>
    /// and supposed to be in DB`s USR_User_Notification_Data_xxx table </remarks>
    public enum NotificationRawContentMseEnum : int
    {
        /// <summary>
        /// Shares many names with NotificationRawContentMonthlyEvalEnum but not their numbers; for
        /// example, EvaluationFromActionUserId is 3 here but 0 there, so converting a value between
        /// the two enums changes its meaning.
        /// </summary>
        EvaluationActionLink = 0,
        EvaluationMessageTitle = 1,
        EvaluationMessageSubject = 2,
        EvaluationFromActionUserId = 3,
        EvaluationResidentId = 4,
        EvaluationFacultyId = 5,
        EvaluationMessageEmail = 6,
        EvaluationGroupId = 7,
        EvaluationGroupName = 8,
        EvaluationGroupShortName = 9,
        EvaluationFacultyActionLink = 10,
        EvaluationFacultyPrimaryPassGroupId = 11,
        EvaluationResidentActionLink = 12,
        EvaluationDeclineActionLink = 13,
        EvaluationToActionUserId = 14,
        EvaluationResidentProfilePicture = 15,
        EvaluationFacultyProfilePicture = 16,
        EvaluationType = 17,
        EvaluationMessageHtmlSubject = 18,
        /// <summary>
        /// The members from 19 on have no counterpart in the monthly enum.
        /// </summary>
        ProcedureSkillActionHistoryId = 19,
        EvaluationDate = 20,
        EvaluationDateShortDateString = 21,
        EvaluationLocation = 22
    }
}
