/*
 * Reactive helpers for the presentation layer that turn events and collections into observables,
 * tie subscriptions to a CompositeDisposable scope, and combine several sources into tuples. Most
 * combinators are built with Observable.Create, keep the latest value of each input in captured
 * locals, and return a CompositeDisposable holding every inner subscription, so disposing the
 * result unsubscribes from every input. Initial values come from GetOrDefault, which reads only
 * what a source emits synchronously while being subscribed. TogetherWith waits until no captured
 * value is null, while ForEachOf emits on every change whatever the values are.
 */
using System;
using System.Collections.Specialized;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

namespace Nornetix.Core.Presentation.Extensions;

public static class ObservableExtensions
{
    /// <summary>
    /// The first value passes through at once; once Take(1) completes, Concat subscribes to the
    /// source again, skips one value and then only lets a value out after dueTime passes with no
    /// newer one.
    /// </summary>
    public static IObservable<T> TakeFirstThanThrottle<T>(this IObservable<T> source, TimeSpan dueTime) =>
        source.Take(1).Concat(source.Skip(1).Throttle(dueTime));

    public static IObservable<T> Catch<T>(this IObservable<T> source, Func<Exception, IObservable<T>> handler) =>
        Observable.Catch(source, handler);

    /// <summary>
    /// Any error ends the sequence as an empty completion instead of reaching the subscriber; with
    /// logging on, only the exception's type name is written.
    /// </summary>
    public static IObservable<T> FailSafe<T>(this IObservable<T> source, bool withLogging = false) =>
        source.Catch(
            ex =>
            {
                if (withLogging)
                {
                    ObjectFactory.Instance.Get<ILogger>()
                        .Error("Exception raised due to sequence running " + ex.GetType().Name);
                }

                return Observable.Empty<T>();
            });

    public static void OnNext(this Subject<Unit> subject) => subject.OnNext(Unit.Default);

    /// <summary>
    /// Falls back to the default scheduler when App.Schedulers or its UI scheduler is null.
    /// </summary>
    public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> self) =>
        self.ObserveOn(App.Schedulers?.UI ?? Scheduler.Default);

    public static IDisposable ExecuteWhenRaised<T>(this IObservable<T> self, AsyncAction action) =>
        self.Subscribe(_ => action.Execute());

    public static IDisposable ExecuteWhenRaised<T>(this IObservable<T> self, IAsyncOperation action) =>
        self.Subscribe(_ => action.Execute(false));

    /// <summary>
    /// Runs the action once right away, so state is set up even before the source emits, then again
    /// for every value.
    /// </summary>
    public static IDisposable SubscribeAndInitialize<T>(this IObservable<T> self, Action subscription)
    {
        subscription();
        return self.Subscribe(_ => subscription());
    }

    /// <summary>
    /// Subscribes and disposes at once, so only values emitted synchronously during Subscribe are
    /// seen (for example a subject that replays its current value); otherwise default(T) is
    /// returned, and with several such values the last one wins.
    /// </summary>
    public static T GetOrDefault<T>(this IObservable<T> self)
    {
        var result = default(T);
        self.Subscribe(value => result = value).Dispose();
        return result;
    }

    /// <summary>
    /// Checks Contains first so a disposable is never added to the scope twice; CompositeDisposable
    /// disposes an item at once if the scope itself is already disposed.
    /// </summary>
    public static T InScopeOf<T>(this T self, CompositeDisposable scope) where T : IDisposable
    {
        if (scope.Contains(self))
        {
            return self;
        }

        scope.Add(self);
        return self;
    }

    /// <summary>
    /// Each subscription made to the result is also added to the scope, so it ends with the scope
    /// at the latest.
    /// </summary>
    public static IObservable<T> InScopeOf<T>(this IObservable<T> self, CompositeDisposable scope) =>
        Observable.Create<T>(observer => self.Subscribe(observer).InScopeOf(scope));

    public static void BindLifecycleTo(this IDisposable self, CompositeDisposable scope) => scope.Add(self);

    /// <summary>
    /// Unlike InScopeOf, this adds without checking, so a second call puts the same item in the
    /// scope twice.
    /// </summary>
    public static T BindLifecycleTo<T>(this T self, CompositeDisposable scope) where T : IDisposable
    {
        scope.Add(self);
        return self;
    }

    public static IObservable<Unit> ToObservable(this IAsyncMethod method) => Observable.FromAsync(() => method.InvokeAsync());

    /// <summary>
    /// Each subscriber attaches its own handler, and disposing that subscription detaches it again.
    /// </summary>
    public static IObservable<NotifyCollectionChangedEventArgs> ObserveCollectionChanged<T>(
        this System.Collections.ObjectModel.ObservableCollection<T> self) =>
        Observable.Create<NotifyCollectionChangedEventArgs>(subject =>
        {
            void Handler(object sender, NotifyCollectionChangedEventArgs e)
            {
                subject.OnNext(e);
            }

            self.CollectionChanged += Handler;
            return Disposable.Create(() => self.CollectionChanged -= Handler);
        });

    /// <summary>
    /// One Add event can carry several items; each of them is emitted as a separate value, in the
    /// order of NewItems.
    /// </summary>
    public static IObservable<T> ObserveItemAdded<T>(this System.Collections.ObjectModel.ObservableCollection<T> self)
        => Observable.Create<T>(subject => self.ObserveCollectionChanged().Where(x => x.Action == NotifyCollectionChangedAction.Add).Subscribe(x =>
        {
            foreach (T newItem in x.NewItems)
            {
                subject.OnNext(newItem);
            }
        }));

    /// <summary>
    /// Same synchronous read as the parameterless overload, but returns defaultValue when nothing
    /// is emitted during Subscribe.
    /// </summary>
    public static T GetOrDefault<T>(this IObservable<T> self, T defaultValue = default)
    {
        T result = defaultValue;
        self.Subscribe(value => result = value).Dispose();
        return result;
    }

    /// <summary>
    /// Publish plus an immediate Connect makes the source hot right away: values it emits before
    /// anyone subscribes are lost, and later subscribers share the single upstream subscription.
    /// </summary>
    public static IObservable<T> Warm<T>(this IObservable<T> source)
    {
        IConnectableObservable<T> subscription = source.Publish();
        subscription.Connect();
        return subscription;
    }

    public static IDisposable AssignTo<T>(this IObservable<T> self, ISubject<T> another) => self.Subscribe(another.OnNext);

    /// <summary>
    /// Seeds both values with GetOrDefault, then emits the pair after each update once neither
    /// value is null; for non-nullable value types the null test is always false, so every update
    /// emits.
    /// </summary>
    public static IObservable<(T1, T2)> TogetherWith<T1, T2>(this IObservable<T1> self, IObservable<T2> another) => Observable.Create<(T1, T2)>(x =>
    {
        var scope = new CompositeDisposable();

        T1 t1 = self.GetOrDefault();
        T2 t2 = another.GetOrDefault();

        self.Subscribe(x1 =>
        {
            t1 = x1;
            CheckAndEmitIfPossible();
        }).InScopeOf(scope);
        another.Subscribe(x2 =>
        {
            t2 = x2;
            CheckAndEmitIfPossible();
        }).InScopeOf(scope);

        // Example: self already holds "a" and another holds null; when another emits "b" the pair
        // ("a", "b") is emitted, and each later value from either side emits a new pair.
        void CheckAndEmitIfPossible()
        {
            if (t1 == null || t2 == null)
            {
                return;
            }

            x.OnNext((t1, t2));
        }

        return scope;
    });

    /// <summary>
    /// Three-input form of the same rule: each input's latest value is kept, and a triple is
    /// emitted only while none of the three is null.
    /// </summary>
    public static IObservable<(T1, T2, T3)> TogetherWith<T1, T2, T3>(
        this IObservable<T1> self,
        IObservable<T2> input2,
        IObservable<T3> input3) => Observable.Create<(T1, T2, T3)>(x =>
    {
        var scope = new CompositeDisposable();

        T1 t1 = self.GetOrDefault();
        T2 t2 = input2.GetOrDefault();
        T3 t3 = input3.GetOrDefault();

        self.Subscribe(x1 =>
        {
            t1 = x1;
            CheckAndEmitIfPossibe();
        }).InScopeOf(scope);
        input2.Subscribe(x2 =>
        {
            t2 = x2;
            CheckAndEmitIfPossibe();
        }).InScopeOf(scope);
        input3.Subscribe(x3 =>
        {
            t3 = x3;
            CheckAndEmitIfPossibe();
        }).InScopeOf(scope);

        void CheckAndEmitIfPossibe()
        {
            if (t1 == null || t2 == null || t3 == null)
            {
                return;
            }

            x.OnNext((t1, t2, t3));
        }

        return scope;
    });

    /// <summary>
    /// Repeated equal values are dropped first, and the first pair has default(T) as its previous
    /// item. Example: 1, 1, 2 emits (default, 1) and then (1, 2).
    /// </summary>
    public static IObservable<(T, T)> WithPrevious<T>(this IObservable<T> self) => Observable.Create<(T, T)>(x =>
    {
        var scope = new CompositeDisposable();
        T t1 = default;
        self.DistinctUntilChanged().Subscribe(x1 =>
        {
            // The pair is emitted before t1 is updated, so it holds the old and the new value.
            x.OnNext((t1, x1));
            t1 = x1;
        }).InScopeOf(scope);
        return scope;
    });

    /// <summary>
    /// Four-input form: the tuple is emitted only while none of the four latest values is null.
    /// </summary>
    public static IObservable<(T1, T2, T3, T4)> TogetherWith<T1, T2, T3, T4>(
        this IObservable<T1> self,
        IObservable<T2> input2,
        IObservable<T3> input3,
        IObservable<T4> input4) => Observable.Create<(T1, T2, T3, T4)>(x =>
    {
        var scope = new CompositeDisposable();

        T1 t1 = self.GetOrDefault();
        T2 t2 = input2.GetOrDefault();
        T3 t3 = input3.GetOrDefault();
        T4 t4 = input4.GetOrDefault();

        self.Subscribe(x1 =>
        {
            t1 = x1;
            CheckAndEmitIfPossible();
        }).InScopeOf(scope);
        input2.Subscribe(x2 =>
        {
            t2 = x2;
            CheckAndEmitIfPossible();
        }).InScopeOf(scope);
        input3.Subscribe(x3 =>
        {
            t3 = x3;
            CheckAndEmitIfPossible();
        }).InScopeOf(scope);
        input4.Subscribe(x4 =>
        {
            t4 = x4;
            CheckAndEmitIfPossible();
        }).InScopeOf(scope);

        void CheckAndEmitIfPossible()
        {
            if (t1 == null || t2 == null || t3 == null || t4 == null)
            {
                return;
            }

            x.OnNext((t1, t2, t3, t4));
        }

        return scope;
    });

    /// <summary>
    /// Unlike TogetherWith, every update from either input emits the current pair, even while a
    /// value is still null or default.
    /// </summary>
    public static IObservable<(T1 x1, T2 x2)> ForEachOf<T1, T2>(this IObservable<T1> self, IObservable<T2> input2) =>
        Observable.Create<(T1 x1, T2 x2)>(subject =>
        {
            var scope = new CompositeDisposable();
            T1 t1 = self.GetOrDefault();
            T2 t2 = input2.GetOrDefault();
            self.Subscribe(x1 =>
            {
                t1 = x1;
                Emit();
            }).InScopeOf(scope);
            input2.Subscribe(x2 =>
            {
                t2 = x2;
                Emit();
            }).InScopeOf(scope);
            void Emit() => subject.OnNext((t1, t2));
            return scope;
        });

    /// <summary>
    /// Three-input form of ForEachOf: every update from any input emits the current triple.
    /// </summary>
    public static IObservable<(T1 x1, T2 x2, T3 x3)> ForEachOf<T1, T2, T3>(
        this IObservable<T1> self,
        IObservable<T2> input2,
        IObservable<T3> input3) => Observable.Create<(T1 x1, T2 x2, T3 x3)>(subject =>
    {
        var scope = new CompositeDisposable();
        T1 t1 = self.GetOrDefault();
        T2 t2 = input2.GetOrDefault();
        T3 t3 = input3.GetOrDefault();
        self.Subscribe(x1 =>
        {
            t1 = x1;
            Emit();
        }).InScopeOf(scope);
        input2.Subscribe(x2 =>
        {
            t2 = x2;
            Emit();
        }).InScopeOf(scope);
        input3.Subscribe(x3 =>
        {
            t3 = x3;
            Emit();
        }).InScopeOf(scope);
        void Emit() => subject.OnNext((t1, t2, t3));
        return scope;
    });

    /// <summary>
    /// Four-input form of ForEachOf: every update from any input emits the current tuple.
    /// </summary>
    public static IObservable<(T1 x1, T2 x2, T3 x3, T4 x4)> ForEachOf<T1, T2, T3, T4>(
        this IObservable<T1> self,
        IObservable<T2> input2,
        IObservable<T3> input3,
        IObservable<T4> input4) => Observable.Create<(T1 x1, T2 x2, T3 x3, T4 x4)>(subject =>
    {
        var scope = new CompositeDisposable();
        T1 t1 = self.GetOrDefault();
        T2 t2 = input2.GetOrDefault();
        T3 t3 = input3.GetOrDefault();
        T4 t4 = input4.GetOrDefault();
        self.Subscribe(x1 =>
        {
            t1 = x1;
            Emit();
        }).InScopeOf(scope);
        input2.Subscribe(x2 =>
        {
            t2 = x2;
            Emit();
        }).InScopeOf(scope);
        input3.Subscribe(x3 =>
        {
            t3 = x3;
            Emit();
        }).InScopeOf(scope);
        input4.Subscribe(x4 =>
        {
            t4 = x4;
            Emit();
        }).InScopeOf(scope);
        void Emit() => subject.OnNext((t1, t2, t3, t4));
        return scope;
    });

    /// <summary>
    /// Five-input form of ForEachOf: every update from any input emits the current tuple.
    /// </summary>
    public static IObservable<(T1 x1, T2 x2, T3 x3, T4 x4, T5 x5)> ForEachOf<T1, T2, T3, T4, T5>(
        this IObservable<T1> self,
        IObservable<T2> input2,
        IObservable<T3> input3,
        IObservable<T4> input4,
        IObservable<T5> input5) => Observable.Create<(T1 x1, T2 x2, T3 x3, T4 x4, T5 x5)>(subject =>
    {
        var scope = new CompositeDisposable();
        T1 t1 = self.GetOrDefault();
        T2 t2 = input2.GetOrDefault();
        T3 t3 = input3.GetOrDefault();
        T4 t4 = input4.GetOrDefault();
        T5 t5 = input5.GetOrDefault();
        self.Subscribe(x1 =>
        {
            t1 = x1;
            Emit();
        }).InScopeOf(scope);
        input2.Subscribe(x2 =>
        {
            t2 = x2;
            Emit();
        }).InScopeOf(scope);
        input3.Subscribe(x3 =>
        {
            t3 = x3;
            Emit();
        }).InScopeOf(scope);
        input4.Subscribe(x4 =>
        {
            t4 = x4;
            Emit();
        }).InScopeOf(scope);
        input5.Subscribe(x5 =>
        {
            t5 = x5;
            Emit();
        }).InScopeOf(scope);
        void Emit() => subject.OnNext((t1, t2, t3, t4, t5));
        return scope;
    });

    /// <summary>
    /// Runs the action for every item already in the collection, then for each item reported by
    /// ItemAdded; disposing the result stops only the ItemAdded part.
    /// </summary>
    public static IDisposable ReactiveForEach<T>(this IReactiveEnumerable<T> self, Action<T> action)
    {
        var result = new CompositeDisposable();

        foreach(T item in self)
        {
            action.Invoke(item);
        }

        self.ItemAdded.Subscribe(x => action.Invoke(x.Value)).InScopeOf(result);

        return result;
    }

    /// <summary>
    /// Each EndReached event becomes one Unit value; the handler is removed when the subscription
    /// is disposed.
    /// </summary>
    public static IObservable<Unit> ObserveEndReached<T>(this InfiniteCollectionEx<T> self) =>
        Observable.Create<Unit>(x =>
        {
            EventHandler handler = (_, _) => x.OnNext(Unit.Default);
            self.EndReached += handler;
            return Disposable.Create(() => self.EndReached -= handler);
        });

    /// <summary>
    /// Forwards the event arguments of Items.Changed, attaching one handler per subscription.
    /// </summary>
    public static IObservable<CollectionChangeEventArgs> ObserveItemsChanged<T>(this InfiniteCollectionEx<T> self) =>
        Observable.Create<CollectionChangeEventArgs>(x =>
        {
            EventHandler<CollectionChangeEventArgs> handler = (_, eventArgs) => x.OnNext(eventArgs);
            self.Items.Changed += handler;
            return Disposable.Create(() => self.Items.Changed -= handler);
        });

    /// <summary>
    /// The first value is forwarded and the result completes right after it, so subscribers see at
    /// most one value.
    /// </summary>
    public static IObservable<T> DisposeAfterFirst<T>(this IObservable<T> self) => Observable.Create<T>(x => self.Subscribe(y =>
    {
        x.OnNext(y);
        x.OnCompleted();
    }));

    public static IObservable<T> WhereNotNull<T>(this IObservable<T> self) where T: class => self.Where(x => x != null);

    /// <summary>
    /// Each value is posted to the main thread with BeginInvoke, so delivery is deferred and the
    /// caller does not wait for it.
    /// </summary>
    public static IObservable<T> OnMainThread<T>(this IObservable<T> self, IMainThread mainThread) => Observable.Create<T>(subject => self.Subscribe(x => mainThread.BeginInvoke(() => subject.OnNext(x))));

    /// <summary>
    /// The context is captured when this method is called, not at subscription time; with no
    /// current context the source is returned unchanged.
    /// </summary>
    public static IObservable<T> ObserveOnCurrentSynchronizationContext<T>(this IObservable<T> observable)
    {
        SynchronizationContext currentContext = SynchronizationContext.Current;
        return currentContext == null ? observable : observable.ObserveOn(currentContext);
    }
}
