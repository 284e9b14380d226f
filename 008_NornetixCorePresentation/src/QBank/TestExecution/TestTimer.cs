/*
 * Publishes the time left on a timed, running test to Tick handlers once a second. SetTest
 * replaces the source observable, and a subscription to it exists only while at least one handler
 * is attached. The first handler added subscribes and removing the last one disposes, while
 * SetTest resubscribes existing handlers to the new test's observable.
 */
namespace Nornetix.Core.Presentation.QBank.TestExecution
{
    using System;
    using BusinessLogic.QBank;
    using Microsoft.Toolkit.Mvvm.ComponentModel;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using Obsolete = BusinessLogic.QBank.Obsolete;

    public class TestTimer : ITestTimer, IDisposable
    {
        private IObservable<TimeSpan> timer;
        private Action<TimeSpan> ontick;
        private IDisposable subscription;

        public void SetTest(Obsolete.TestModel test)
        {
            subscription?.Dispose();
            subscription = null;

            timer = CreateTimeLeftObservable(test);
            if ((ontick?.GetInvocationList().Length ?? 0) > 0)
            {
                subscription = timer.Subscribe(timeLeft => ontick?.Invoke(timeLeft));
            }
        }

        public event Action<TimeSpan> Tick
        {
            // Removing and then adding the value keeps the same delegate from being held twice.
            // The count is taken first, so only the first handler subscribes, and SetTest must run
            // before that because timer is null until then.
            add
            {
                int count = ontick?.GetInvocationList().Length ?? 0;
                ontick -= value;
                ontick += value;

                if (count == 0)
                {
                    subscription = timer.Subscribe(timeLeft => ontick?.Invoke(timeLeft));
                }
            }
            remove
            {
                ontick -= value;
                if ((ontick?.GetInvocationList().Length ?? 0) == 0)
                {
                    subscription?.Dispose();
                    subscription = null;
                }
            }
        }

        public void Dispose()
        {
            subscription?.Dispose();
            subscription = null;
        }

        /// <summary>
        /// With 3.4 seconds left, the ticks give about 2.4, 1.4 and 0.4; the next value, below
        /// zero, ends TakeWhile, and a final zero is sent. Publish and RefCount share one interval
        /// among subscribers, and untimed or stopped tests give an empty sequence, so Tick never
        /// fires.
        /// </summary>
        private static IObservable<TimeSpan> CreateTimeLeftObservable(Obsolete.TestModel test)
        {
            return test.HasTimeLimit && test.IsRunning ? Observable
                .Interval(TimeSpan.FromSeconds(1))
                .Select(_ => test.TimeLeft())
                .TakeWhile(timeLeft => timeLeft > TimeSpan.Zero)
                .Concat(Observable.Return(TimeSpan.Zero))
                .Publish()
                .RefCount() : Observable.Empty<TimeSpan>();
        }
    }
}
