/*
 * Reports user activity as a stream of signals; Instance resolves the implementation from
 * ObjectFactory on first access and reuses it afterwards.
 */
using Nornetix.CrossCutting;
using System;
using System.Reactive;

namespace Nornetix.Core.Presentation.Common.UserActivity
{
    public interface IUserEventsMonitor
    {
        IObservable<Unit> EventReceived { get; }

        void ReportNewEvent();

        public static Lazy<IUserEventsMonitor> Instance { get; } =
            new Lazy<IUserEventsMonitor>(() => ObjectFactory.Instance.Get<IUserEventsMonitor>());
    }
}
