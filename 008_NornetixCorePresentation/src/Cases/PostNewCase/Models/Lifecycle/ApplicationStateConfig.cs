/*
 * Holds the delay, 30 seconds by default, that BackgroundNotification gives its one-shot timer.
 */
using System;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public class ApplicationStateConfig
{
    public TimeSpan WaitForMoveIntoForegroundTime { get; set; } = 30.Seconds();
}
