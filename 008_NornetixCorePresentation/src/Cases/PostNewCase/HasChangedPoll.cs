/*
 * Tracks whether any poll in a collection has unsaved edits, publishing only when that answer
 * changes.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class HasChangedPoll: SynchPoint, IObservable<bool>
{
    private readonly BehaviorSubject<bool> hasChangedPolls = new(false);
    
    public HasChangedPoll(IEditableCollection<EditablePollViewModel> polls)
    {
        polls.ReactiveForEach( poll =>
        {
            // Every emission recomputes across all polls from their current Changed values, so one
            // poll turning clean still leaves true while another is dirty.
            poll.Changed.Subscribe(value => this.hasChangedPolls.OnNext(polls.Any(x => x.Changed.GetOrDefault())))
                .InScopeOf(Subscriptions);
        })
        .InScopeOf(Subscriptions);
    }

    public IDisposable Subscribe(IObserver<bool> observer) => hasChangedPolls.DistinctUntilChanged().Subscribe(observer);
}
