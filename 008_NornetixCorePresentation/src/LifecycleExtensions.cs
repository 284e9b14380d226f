/*
 * Turns an ILifecyle into an Rx stream of its active state. ToObservable emits Active on
 * subscribe, then true or false from a nested observer registered on the lifecycle until the
 * subscription is disposed. WhenBecomeActive runs an action at the first true.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation
{
    public static class LifecycleExtensions
    {
        public static IObservable<bool> ToObservable(this ILifecyle lifecyle)
        {
            return Observable.Create<bool>(o =>
            {
                // The current state goes out first. A started ViewModelLifecyle also calls OnStart
                // inside AddObserver, and DistinctUntilChanged drops that repeated true.
                o.OnNext(lifecyle.Active);
                var lo = new LifecycleObserver(o);
                lifecyle.AddObserver(lo);
                return Disposable.Create(() => lifecyle.RemoveObserver(lo));
            }).DistinctUntilChanged();
        }

        public static void WhenBecomeActive(this ILifecyle lifecycle, Action action)
        {
            // Where plus Take(1) runs the action at most once, and at once if the lifecycle is
            // already active.
            lifecycle.ToObservable().Where(a => a).Take(1).Subscribe(_ => action());
        }

        class LifecycleObserver : ILifecycleObserver
        {
            private readonly IObserver<bool> observer;

            public LifecycleObserver(IObserver<bool> observer)
            {
                this.observer = observer;
            }

            public void OnStart()
            {
                observer.OnNext(true);
            }

            public void OnStop()
            {
                observer.OnNext(false);
            }
        }
    }
}
