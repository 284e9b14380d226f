/*
 * Turns a push-notification payload, given as a string dictionary, into navigation to the screen
 * it refers to. Each public Show method checks for the keys it needs, builds that screen's
 * parameters from the payload values and calls the navigation service. It returns true when it
 * navigated and false when the keys were absent, so a caller can try handlers until one accepts
 * the payload. Some handlers first delete the stored notification or mark it as read.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.NotificationSystem.NotificationSystemService.Interface;
using Nornetix.Core.BusinessLogic.RemoteNotification;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Events;

namespace Nornetix.Core.Presentation.Notifications
{
    /// <summary>
    /// The four injected services are the only state, and no method here changes them, so the
    /// handlers do not depend on one another's call order.
    /// </summary>
    public class NotificationNavigationService : INotificationNavigationService
    {
        private readonly INavigationService navigation;
        private readonly INotificationSystemService notifications;
        private readonly IAlertPresenter alerts;
        private readonly BusinessLogic.Events.IEventsService eventsService;

        public NotificationNavigationService(
            INavigationService navigation, 
            INotificationSystemService notifications,
            IAlertPresenter alerts, BusinessLogic.Events.IEventsService eventsService)
        {
            this.navigation = navigation;
            this.notifications = notifications;
            this.alerts = alerts;
            this.eventsService = eventsService;
        }
        
        public bool ShowEventPolls(IDictionary<string, string> pushData)
        {
            //event poll
            if (pushData.ContainsKey(NotificationKeys.EventId) &&
                pushData.ContainsKey(NotificationKeys.VoteId))
            {
                // Both the event id and the vote id must be present before navigating.
                var param = new PollRedirectViewModel.Params
                {
                    EventId = pushData[NotificationKeys.EventId],
                    PollId = pushData[NotificationKeys.VoteId]
                };
                navigation.Push<PollRedirectViewModel>(param);
                return true;
            }

            return false;
        }

        public bool ShowPollInsideCase(IDictionary<string, string> pushData)
        {
            // Both the case GUID and the vote id must be present. The case link gets an empty
            // title, and the vote id serves as both id and title of the poll link.
            if (pushData.ContainsKey(NotificationKeys.CaseGuid) &&
                pushData.ContainsKey(NotificationKeys.VoteId))
            {
                var parameters = new CaseViewModel.Parameters
                {
                    Link = new ObjectLink(pushData[NotificationKeys.CaseGuid], string.Empty),
                    PollLink = new ObjectLink(pushData[NotificationKeys.VoteId], pushData[NotificationKeys.VoteId])
                };

                navigation.Push<CaseViewModel>(parameters);
                return true;
            }

            return false;
        }

        public bool ShowEventChat(IDictionary<string, string> pushData)
        {
            if (pushData.ContainsKey(NotificationKeys.EventId))
            {
                // The event id must parse as an Int32, or Convert throws here. The title key is
                // read without a check, so the payload must carry it.
                ShowEventChat(new ObjectLink(Convert.ToInt32(pushData[NotificationKeys.EventId]),
                        pushData[NotificationKeys.NotificationTitle]))
                    .ToObservable()
                    .ObserveOn(Schedulers.UI)
                    .Subscribe(t => { }, e =>
                    {
                        // Errors while loading the event go to the handler with no message shown,
                        // so a failed open shows nothing on screen.
                        ExceptionHandler.Handle(e, needShowErrorMessage: false);
                    });
                // True is returned as soon as the load starts, before the event is fetched or the
                // chat opens. A later failure is reported only through the error callback, never
                // through this result.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the event from the events service, which may return a held copy or load it, and
        /// only then pushes the comment thread built from it.
        /// </summary>
        private async System.Threading.Tasks.Task ShowEventChat(ObjectLink link)
        {
            var obj = await eventsService.GetOrLoad(link.Id);

            navigation.Push<EventCommentThreadViewModel>(EventCommentThreadViewModel.Parameters.For(obj));
        }

        public bool ShowMessageThread(IDictionary<string, string> pushData)
        {
            if (pushData.ContainsKey(NotificationKeys.MessageId))
            {
                // The creation date key is read without a check, so a payload with a message id
                // must also carry a date that Convert.ToDateTime can parse.
                var thread = new Data.Messages.Message
                {
                    MessageId = Convert.ToInt32(pushData[NotificationKeys.MessageId]),
                    CreatedOn = Convert.ToDateTime(pushData[NotificationKeys.MessageCreationDate])
                };

                navigation.ShowMessage(thread);
                return true;
            }
            return false;
        }

        public bool ShowStudyPlanDay(IDictionary<string, string> pushData)
        {
            // The stored notification is deleted whether or not the study-plan keys below are
            // present, so a payload that fails the check still removes it. A malformed GUID string
            // makes the Guid constructor throw.
            if (pushData.ContainsKey(NotificationKeys.NotificationGUID))
            {
                notifications.Delete(new Guid(pushData[NotificationKeys.NotificationGUID]));
            }

            // The title key is not part of this check but is read below, so it must be present
            // too. The day index and pass group id must both parse as Int32.
            if (pushData.ContainsKey(NotificationKeys.StudyPlanId)
                && pushData.ContainsKey(NotificationKeys.PassGroupId)
                && pushData.ContainsKey(NotificationKeys.DayIndex))
            {
                var id = new ObjectLink
                {
                    Id = pushData[NotificationKeys.StudyPlanId],
                    Title = pushData[NotificationKeys.StudyPlanTitle]
                };

                navigation.ShowStudyPlanDay(
                    id, 
                    Convert.ToInt32(pushData[NotificationKeys.DayIndex]), 
                    Convert.ToInt32(pushData[NotificationKeys.PassGroupId]),
                    isCustomStudyPlan: false,
                    NavOptions.AnimatedPush());

                return true;
            }

            return false;
        }

        public bool ShowMonthlyEvaluation(IDictionary<string, string> pushData)
        {
            // Marking as read happens before the evaluation key is checked, so it takes effect
            // even when this method returns false.
            MarkNotificationAsRead(pushData);
            if (pushData.ContainsKey(NotificationKeys.EvaluationId))
            {
                navigation.ShowMonthlyEvaluation(pushData[NotificationKeys.EvaluationId]);
                return true;
            }

            return false;
        }
        
        public bool ShowSkillTicket(IDictionary<string, string> pushData)
        {
            MarkNotificationAsRead(pushData);
            if (pushData.ContainsKey(NotificationKeys.ProcedureSkillActionHistoryId))
            {
                navigation.ShowSkillTicket(pushData[NotificationKeys.ProcedureSkillActionHistoryId]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing when the payload has no notification GUID, so handlers can call it on any
        /// payload.
        /// </summary>
        private void MarkNotificationAsRead(IDictionary<string, string> pushData)
        {
            if (pushData.ContainsKey(NotificationKeys.NotificationGUID))
            {
                notifications.MarkAsRead(new Guid(pushData[NotificationKeys.NotificationGUID]));
            }
        }
    }
}
