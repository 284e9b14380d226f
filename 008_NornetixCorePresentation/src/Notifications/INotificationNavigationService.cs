/*
 * Navigation targets for push notifications. Each of the seven methods takes the push data as a
 * dictionary of strings and returns a bool, one method per destination, such as event polls, event
 * chat, message threads or skill tickets.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Notifications
{
    public interface INotificationNavigationService
    {
        bool ShowEventPolls(IDictionary<string, string> pushData);
        bool ShowEventChat(IDictionary<string, string> pushData);
        bool ShowPollInsideCase(IDictionary<string, string> pushData);
        bool ShowMessageThread(IDictionary<string, string> pushData);
        bool ShowStudyPlanDay(IDictionary<string, string> pushData);
        bool ShowMonthlyEvaluation(IDictionary<string, string> pushData);
        bool ShowSkillTicket(IDictionary<string, string> pushData);
    }
}
