/*
 * Sorting control for one column of the case log. Writing a direction into Direction publishes an
 * OnDirectionChanged event, stores the direction and reorders the loaded rows by the column's
 * field. ApplyCurrentDirection can be called again later to re-sort with the stored direction.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.MyCaseLogViewModels;

public class SortingBoxViewModel : ISortingBoxViewModel
{
    private readonly InfiniteCollectionEx<MyCaseLogItemViewModel> source;

    private readonly Func<CaseListItemInfo, object> field;

    public SortingBoxViewModel(
        string value,
        InfiniteCollectionEx<MyCaseLogItemViewModel> source,
        Func<CaseListItemInfo, object> field,
        CompositeDisposable subscriptions)
    {
        this.source = source;
        this.field = field;

        Title = value;
        
        // DistinctUntilChanged drops repeats, so writing the same direction twice neither raises
        // the event nor re-sorts. The event is published before the stored direction is updated
        // and the sort runs.
        Direction
            .DistinctUntilChanged()
            .Subscribe(direction =>
            {
                onDirectionChanged.OnNext(new ReactiveEvent<SortingBoxViewModel, SortDirection?>
                {
                    Sender = this,
                    Args = direction
                });

                currentDirection = direction;
                ApplyCurrentDirection();
            })
            .InScopeOf(subscriptions);
    }

    public string Title { get; }

    /// <summary>
    /// ReplaySubject of size one gives late subscribers the last direction written. A null
    /// direction is still published as an event, but ApplyCurrentDirection then leaves the row
    /// order as it is.
    /// </summary>
    public ISubject<SortDirection?> Direction { get; } = new ReplaySubject<SortDirection?>(1);

    private SortDirection? currentDirection;

    private readonly Subject<ReactiveEvent<SortingBoxViewModel, SortDirection?>> onDirectionChanged = new();
    public IObservable<ReactiveEvent<SortingBoxViewModel, SortDirection?>> OnDirectionChanged => onDirectionChanged;

    public void ApplyCurrentDirection()
    {
        if (!currentDirection.HasValue)
        {
            return;
        }

        // OrderBy is stable and compares the boxed field values with the default comparer, so
        // field values must implement IComparable, and equal keys keep their current order.
        // Example: for rows whose field values are false, true, false, ascending order puts both
        // false rows first.
        if (currentDirection.Value == SortDirection.Asc)
        {
            source.Reorder(
                x => x
                    .OrderBy(a => field(a.Data))
                    .ToArray());
        }
        else
        {
            // Any value other than Asc, including Desc, sorts descending.
            source.Reorder(
                x => x
                    .OrderByDescending(a => field(a.Data))
                    .ToArray());
        }
    }
}
