/*
 * Attaches debug logging to a monitor and returns the same monitor, so the call can be chained.
 */
using Nornetix.Core.Presentation.Common.UserActivity;
using Nornetix.Core.Presentation.Messages.Chat;

namespace Nornetix.Core.Presentation.SmartLearning;

public static class ActivityMonitorExtensions
{
    public static ActivityMonitor WithLogs(this ActivityMonitor a)
    {
        new ActivityMonitorLogs(a);
        return a;
    }
}
