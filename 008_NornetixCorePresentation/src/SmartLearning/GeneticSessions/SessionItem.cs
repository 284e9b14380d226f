/*
 * One step in a learning session run. It holds the view model shown for the step, a link to the
 * step that follows, a time log, a disposable scope for the step's subscriptions, and an optional
 * completion callback. A step created without a component gets one from its Load operation the
 * first time it is made active.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public class SessionItem : ObservableObject
{
    private SessionItem nextItem;
    private ViewModel component;

    public IAsyncOperation Load { get; internal set; } = new AsyncOperation(_ => Task.CompletedTask);
    internal CompositeDisposable Scope { get; } = new();

    public SessionItem()
    {
        Scope.Add(Disposable.Create(() => { }));
    }

    public ViewModel Component
    {
        get => component;
        internal set => SetAndRaiseIfChanged(ref component, value);
    }

    public void MakeActive()
    {
        if (Component == null)
        {
            Load?.ExecuteIfNotRunning();
        }
    }

    public SessionItem NextItem
    {
        get => nextItem;
        set => SetAndRaiseIfChanged(ref nextItem, value);
    }

    public TimeLog TimeLog { get; init; }

    internal Func<Task> OnComplete { get; set; }
}
