/*
 * Read-only text that shows whenExecuting while the execution's operation is Running and whenIdle
 * otherwise, refreshed on each StateChanged event for as long as the given subscriptions stay
 * undisposed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class TextDependingOnExecutionState : IText
{
    public TextDependingOnExecutionState(string whenIdle, string whenExecuting, IExecution execution, CompositeDisposable subscriptions)
    {
        text = new BehaviorSubject<string>(whenIdle);

        // The handler reads the operation's State at event time rather than the event arguments;
        // nothing fires on subscribe, so Text stays whenIdle until the first state change.
        Observable.FromEventPattern(h => execution.Operation.StateChanged += h,
                h => execution.Operation.StateChanged -= h)
            .Subscribe(e =>
                text.OnNext(execution.Operation.State == AsyncOperationState.Running
                    ? whenExecuting
                    : whenIdle)).InScopeOf(subscriptions);
    }

    public IObservable<string> TextChanged => text;

    public string Text
    {
        get => text.Value;
        set { }
    }

    private readonly BehaviorSubject<string> text;
}
