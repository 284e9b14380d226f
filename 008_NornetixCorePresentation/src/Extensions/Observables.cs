/*
 * Pairs two observables like a combine-latest: nothing is emitted until both sources have produced
 * at least one value, after which every value from either source emits the current pair. Flags
 * rather than null checks record whether a side is set, so null or default values count. Errors
 * from either source are passed on, and the result completes only after both sources complete.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Extensions;

public static class Observables
{
    public static IObservable<(T1 x1, T2 x2)> WhenAll<T1, T2>(this IObservable<T1> self, IObservable<T2> another) =>
        Observable.Create<(T1 x1, T2 x2)>(x =>
        {
            var scope = new CompositeDisposable();
            T1 t1 = default;
            bool t1IsSet = false;
            T2 t2 = default;
            bool t2IsSet = false;
            int completedCount = 0;
            self.Subscribe(x1 =>
            {
                t1 = x1;
                t1IsSet = true;

                CheckAndEmitIfPossible();
            }, x.OnError, OnSourceCompleted).InScopeOf(scope);

            another.Subscribe(x2 =>
            {
                t2 = x2;
                t2IsSet = true;

                CheckAndEmitIfPossible();
            }, x.OnError, OnSourceCompleted).InScopeOf(scope);

            void CheckAndEmitIfPossible()
            {
                if (!t1IsSet || !t2IsSet)
                {
                    return;
                }

                x.OnNext((t1, t2));
            }

            void OnSourceCompleted()
            {
                // Completion is counted across both sources, so the result completes only on the
                // second one; for example, self completing first leaves the count at 1 and the
                // pair stream open.
                if (++completedCount == 2)
                {
                    x.OnCompleted();
                }
            }

            return scope;
        });
}
