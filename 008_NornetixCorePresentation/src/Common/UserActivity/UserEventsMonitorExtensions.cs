/*
 * Turns the raw event stream into an active/inactive flag that goes true on activity and false
 * after a quiet period of the given length.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Common.UserActivity
{
    public static class UserEventsMonitorExtensions
    {
        public static IObservable<bool> UserIsActiveWithin(this IUserEventsMonitor eventsMonitor, TimeSpan timeout)
        {
            // The prepended signal makes the flag start true and starts the quiet timer at
            // subscription. Example with a 5-minute timeout: events at 0 and 2 minutes give true
            // at once and false at 7 minutes.
            var eventsWithInitialValue = eventsMonitor.EventReceived.StartWith(Unit.Default);

            var isActive =
                eventsWithInitialValue.Select(_ => true)
                    .Merge(eventsWithInitialValue.Throttle(timeout).Select(_ => false))
                    .DistinctUntilChanged()
                    .ObserveOnCurrentSynchronizationContext();

            return isActive;
        }

        public static IObservable<bool> UserIsActiveWithin(
            this IUserEventsMonitor eventsMonitor,
            IObservable<bool> trigger,
            TimeSpan timeout)
        {
            // A repeated true trigger does not restart the timer; Switch drops the previous inner
            // stream when the trigger changes, and a false trigger emits false at once.
            var activityChecker = trigger.DistinctUntilChanged().Select(
                start => start ? eventsMonitor.UserIsActiveWithin(timeout) : Observable.Return(false));

            return activityChecker.Switch();
        }
    }
}
