/*
 * Dirty flag for one poll editor: it starts false, turns true on any emission from the question or
 * an option value, and goes back to false only through Reset.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PollChanged : SynchPoint, IObservable<bool>
{
    private readonly BehaviorSubject<bool> changed = new(false);

    public PollChanged(EditablePollViewModel vm) : base()
    {
        vm.Question.Value.Subscribe(value => this.changed.OnNext(true)).InScopeOf(Subscriptions);

        vm.Options.ReactiveForEach(option =>
        {
            option.Value.Subscribe(value => this.changed.OnNext(true)).InScopeOf(Subscriptions);
        }).InScopeOf(Subscriptions);
    }

    public void Reset()
    {
        changed.OnNext(false);
    }
    
    /// <summary>
    /// Subscribers see only changes, so repeated edits after the first emit nothing.
    /// </summary>
    public IDisposable Subscribe(IObserver<bool> observer) => this.changed.DistinctUntilChanged().Subscribe(observer);
}
