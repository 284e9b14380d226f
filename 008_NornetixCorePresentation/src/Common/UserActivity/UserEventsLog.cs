/*
 * Backs IUserEventsMonitor with a Subject: each ReportNewEvent pushes a signal to current
 * subscribers only, and nothing is replayed to later ones.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Common.UserActivity
{
    public class UserEventsLog : IUserEventsMonitor
    {
        private readonly Subject<Unit> eventReceived = new Subject<Unit>();

        public IObservable<Unit> EventReceived => eventReceived;

        public void ReportNewEvent() => eventReceived.OnNext(Unit.Default);
    }
}
