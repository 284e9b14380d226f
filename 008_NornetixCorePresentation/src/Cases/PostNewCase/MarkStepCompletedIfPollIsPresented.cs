/*
 * After each change to the poll list, pushes whether it holds at least one item into the
 * completion subject, so removing the last poll reports false.
 */
using System;
using System.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class MarkStepCompletedIfPollIsPresented: Rule
{
    public MarkStepCompletedIfPollIsPresented(IEditableCollection<PollDetailsViewModel> items, ISubject<bool> isCompleted)
    {
        items.ObserveChanged().Subscribe(_ =>
        {
            isCompleted.OnNext(items.Any());
            
        }).InScopeOf(Subscriptions);
    }
}
