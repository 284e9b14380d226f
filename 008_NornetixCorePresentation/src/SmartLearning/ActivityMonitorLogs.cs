/*
 * Writes each activity value and lifecycle event that an ActivityMonitor publishes to the debug
 * log, subscribing in the constructor. Because IsActive replays its latest value, any current
 * state is logged at once.
 */
using System;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.SmartLearning;

public class ActivityMonitorLogs
{
    public ActivityMonitorLogs(ActivityMonitor a)
    {
        a.IsActive.Subscribe(v =>
        {
            logger.Debug($"IsActive: {v}");
        });

        a.Event.Subscribe(e =>
        {
            logger.Debug($"Event: {e}");
        });
    }

    private readonly ILogger logger = CrossCutting.ObjectFactory.Instance.Get<ILogger>();
}
