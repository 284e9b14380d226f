/*
 * Routes push-notification payloads, for an authenticated session only, by the value under the
 * type key. Handle either shows the body as a plain message or asks the user through a confirm
 * dialog whose View choice opens the matching screen in the navigation service and whose Mark As
 * Read choice marks the notification read in the notification service. HandleDeferred opens the
 * same screens straight away with no prompt and reports whether the navigation service handled the
 * payload.
 */
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface;
using Nornetix.Core.BusinessLogic.RemoteNotification;
using Nornetix.Core.Infrastructure.Helpers;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Notifications;

public class NotificationHandler : INotificationHandler
{
    private readonly INotificationSystemService notifications;
    private readonly IAlertPresenter alerts;
    private readonly INotificationNavigationService notificationNavigationService;

    public NotificationHandler(
        INotificationSystemService notifications,
        IAlertPresenter alerts,
        INotificationNavigationService notificationNavigationService)
    {
        this.notifications = notifications;
        this.alerts = alerts;
        this.notificationNavigationService = notificationNavigationService;
    }

    public void Handle(IDictionary<string, string> pushData)
    {
        // With no authenticated session the payload is dropped, not kept for later.
        if (!BusinessLogic.App.Session.IsAuthenticated)
            return;

        // A payload with no type key is ignored, since the type alone picks the action.
        if (!pushData.TryGetValue(NotificationKeys.Type, out var type))
            return;

        // Four evaluation types only show text; seven types prompt before opening their screen;
        // any other type matches no case and does nothing.
        switch (type)
        {
            case "Residents.Entered.Milestone.Skill.Evaluation":
            case "Level.Completed.Faculty.Milestone.Skill.Evaluation":
            case "Skill.Declined.Milestone.Skill.Evaluation":
            case "Level.Completed.Resident.Milestone.Skill.Evaluation":
                this.ShowMessage(pushData);
                break;
            case "Skill.Entered.Milestone.Skill.Evaluation":
                this.ConfirmAndExecute(pushData, n => this.notificationNavigationService.ShowSkillTicket(n));
                break;
            case "StudyPlan.Daily.Notifications":
                this.ConfirmAndExecute(pushData, n => this.notificationNavigationService.ShowStudyPlanDay(n));
                break;
            case "Pass.Eval.Notifications":
                this.ConfirmAndExecute(pushData, n => this.notificationNavigationService.ShowMonthlyEvaluation(n));
                break;
            case "Messaging.System.Notifications":
                this.ConfirmAndExecute(pushData, n => this.notificationNavigationService.ShowMessageThread(n));
                break;
            case "Event.Publish.Vote.Notifications":
                this.ConfirmAndExecute(pushData, n => this.notificationNavigationService.ShowEventPolls(n));
                break;
            case "Event.Announcement.Notifications":
                this.ConfirmAndExecute(pushData, n => this.notificationNavigationService.ShowEventChat(n));
                break;
            case "Case.Vote.Notifications":
                this.ConfirmAndExecute(pushData, n => this.notificationNavigationService.ShowPollInsideCase(n));
                break;
        }
    }

    /// <summary>
    /// Each of the seven screen types returns the navigation service's own result; false is
    /// returned for no session, no type key, the four message-only evaluation types and any unknown
    /// type.
    /// </summary>
    public bool HandleDeferred(IDictionary<string, string> pushData)
    {
        if (!BusinessLogic.App.Session.IsAuthenticated)
            return false;

        if (!pushData.TryGetValue(NotificationKeys.Type, out var type))
            return false;

        switch (type)
        {
            case "Skill.Entered.Milestone.Skill.Evaluation":
                return this.notificationNavigationService.ShowSkillTicket(pushData);
            case "StudyPlan.Daily.Notifications":
                return this.notificationNavigationService.ShowStudyPlanDay(pushData);
            case "Pass.Eval.Notifications":
                return this.notificationNavigationService.ShowMonthlyEvaluation(pushData);
            case "Messaging.System.Notifications":
                return this.notificationNavigationService.ShowMessageThread(pushData);
            case "Event.Publish.Vote.Notifications":
                return this.notificationNavigationService.ShowEventPolls(pushData);
            case "Event.Announcement.Notifications":
                return this.notificationNavigationService.ShowEventChat(pushData);
            case "Case.Vote.Notifications":
                return this.notificationNavigationService.ShowPollInsideCase(pushData);
        }

        return false;
    }

    private void ConfirmAndExecute(IDictionary<string, string> pushData, Action<IDictionary<string, string>> execute)
    {
        // The body is read with the indexer, so a payload without a body key throws
        // KeyNotFoundException before any dialog appears.
        this.alerts.Confirm(pushData[NotificationKeys.NotificationBody], button =>
            {
                // The labels compared here must match the two button texts passed below; if one
                // changes alone, that tap falls through both branches and nothing happens.
                if ("View".Equals(button))
                {
                    execute(pushData);
                }
                else if ("Mark As Read".Equals(button))
                {
                    // Without a GUID key the tap does nothing, and a GUID string that does not
                    // parse makes the Guid constructor throw FormatException.
                    if (pushData.TryGetValue(NotificationKeys.NotificationGUID, out var notificationId))
                        this.notifications.MarkAsRead(new Guid(notificationId));
                }
            },
            "View",
            "Mark As Read");
    }

    /// <summary>
    /// Shows the body with no buttons for actions, so these types are neither opened nor marked
    /// read here.
    /// </summary>
    private void ShowMessage(IDictionary<string, string> pushData)
    {
        this.alerts.ShowMessage(pushData[NotificationKeys.NotificationBody]);
    }
}
