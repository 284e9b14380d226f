/*
 * Keeps a filtered, live view over a reactive source list. Each source element is wrapped with a
 * flag that caches whether it passes the filter, and enumeration yields only flagged elements.
 * Source add and remove events update the wrapper list at the same position, and are re-raised
 * only for elements that pass, with indices translated into the filtered view. With an observable
 * filter, each element gets its own subscription that flips the flag and raises added or removed
 * events when its applicability changes. Edits are forwarded to the source only when it is
 * editable, with filtered indices translated back to source positions.
 */
using System.Collections;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;

public class FilteredEditableCollection<T> : IEditableCollection<T>, IDisposable
{
    #region Properties
    /// <summary>
    /// Mirrors the source order one-to-one, so a source index addresses the same element here. An
    /// element's filtered index is its position among applicable entries.
    /// </summary>
    private readonly List<Filterable<T>> items;
    private readonly IReactiveEnumerable<T> source;
    /// <summary>
    /// Holds only the two source subscriptions. Per-element applicability subscriptions are kept in
    /// each Filterable instead.
    /// </summary>
    private readonly CompositeDisposable subscriptions = new();

    private readonly Subject<CollectionItem<T>> itemAdded = new();
    private readonly Subject<CollectionItem<T>> itemRemoved = new();

    /// <summary>
    /// IsApplicable caches the last filter result for the element. ApplicabilityChanged stays null
    /// unless the filter is observable.
    /// </summary>
    public class Filterable<T1>
    {
        public bool IsApplicable { get; set; }
        public IDisposable? ApplicabilityChanged { get; set; }
        public T1 Value { get; set; } = default!;
    }

    public IObservable<CollectionItem<T>> ItemAdded => itemAdded;
    public IObservable<CollectionItem<T>> ItemRemoved => itemRemoved;

    private readonly IFilter<T> filter;
    #endregion

    public FilteredEditableCollection(IReactiveEnumerable<T> source, Func<FilterBuilder<T>, IFilter<T>> getFilter)
    {
        this.source = source;
        filter = getFilter(new FilterBuilder<T>());

        // The initial snapshot is built without raising any ItemAdded events.
        items = source
            .Select(x => new Filterable<T>
                { Value = x, IsApplicable = filter.IsApplicable(x) }
            )
            .ToList();

        foreach (var initial in items)
        {
            Track(initial);
        }

        source.ItemAdded.Subscribe(x =>
        {
            var item = new Filterable<T>
            {
                Value = x.Value,
                IsApplicable = filter.IsApplicable(x.Value)
            };

            // Inserting at the source index keeps items aligned with the source.
            items.Insert(x.IndexInArray, item);

            var result = new CollectionItem<T> { Value = x.Value };
            // Computed after insertion, with elements matched by reference. Example: with flags
            // [T,F,T], an applicable element inserted at source index 2 gives [T,F,T,T] and
            // filtered index 1.
            result.IndexInArray = items.Where(item => item.IsApplicable)
                .IndexOfOrDefault(item => (object?)item.Value == (object?)x.Value)
                .GetValueOrDefault();

            if (item.IsApplicable)
            {
                itemAdded.OnNext(result);
            }

            if (filter is IObservableFilter<T> observable)
            {
                // Mirrors Track. The flag is set before the index is taken when the element
                // becomes visible, and cleared only after the index is taken when it is hidden, so
                // the element is counted in both cases.
                item.ApplicabilityChanged = observable.TrackApplicabilityChangedFor(item.Value)
                    .Subscribe(changedValue =>
                    {
                        if (filter.IsApplicable(changedValue))
                        {
                            if (!item.IsApplicable)
                            {
                                var result = new CollectionItem<T> { Value = x.Value };
                                item.IsApplicable = true;
                                result.IndexInArray = items.Where(item => item.IsApplicable)
                                    .IndexOfOrDefault(item => (object?)item.Value == (object?)x.Value)
                                    .GetValueOrDefault();
                                itemAdded.OnNext(result);
                            }

                            return;
                        }

                        if (!item.IsApplicable) return;
                        {
                            var result = new CollectionItem<T>()
                                { Value = x.Value };
                            result.IndexInArray = items.Where(item => item.IsApplicable)
                                .IndexOfOrDefault(item => (object?)item.Value == (object?)x.Value)
                                .GetValueOrDefault();
                            item.IsApplicable = false;
                            itemRemoved.OnNext(result);
                        }
                    });
            }
        }).InScopeOf(subscriptions);

        source.ItemRemoved.Subscribe(x =>
        {
            var result = new CollectionItem<T> { Value = x.Value };
            // The translated index must be taken before RemoveAt, while the element is still in
            // items.
            result.IndexInArray = GetTranslatedIndexFor(x.Value);
            var item = items[x.IndexInArray];
            items.RemoveAt(x.IndexInArray);

            if (item.IsApplicable)
            {
                itemRemoved.OnNext(result);
            }

            if (filter is IObservableFilter<T>)
            {
                // Stops the removed element from raising further applicability events.
                item.ApplicabilityChanged?.Dispose();
            }
        }).InScopeOf(subscriptions);
    }

    private void Track(Filterable<T> item)
    {
        // With a plain filter, IsApplicable is fixed at wrap time.
        if (filter is not IObservableFilter<T> observable) return;
        item.ApplicabilityChanged = observable.TrackApplicabilityChangedFor(item.Value)
            .Subscribe(changedValue =>
            {
                var applicable = filter.IsApplicable(changedValue);
                // No event is raised when a property change leaves the result unchanged.
                if (applicable == item.IsApplicable) return;
                var result = new CollectionItem<T> { Value = item.Value };
                // Visible while the index is taken: after showing, or before hiding.
                if (applicable) item.IsApplicable = true;
                result.IndexInArray = GetTranslatedIndexFor(item.Value);
                item.IsApplicable = applicable;
                (applicable ? itemAdded : itemRemoved).OnNext(result);
            });
    }

    private int GetTranslatedIndexFor(T value)
    {
        return items
            .Where(item => item.IsApplicable)
            .IndexOfOrDefault(item => (object?)item.Value == (object?)value)
            .GetValueOrDefault();
    }

    /// <summary>
    /// Walks items, counting applicable entries until the count reaches translatedIndex, and
    /// returns the source position reached. It returns null when there are too few applicable
    /// entries. Example: with flags [F,T,F,T], translatedIndex 1 gives 3.
    /// </summary>
    private int? TryToFindOriginIndex(int translatedIndex)
    {
        var originIndex = -1;
        var tempIndex = -1;
        while (tempIndex != translatedIndex)
        {
            if (originIndex == items.Count - 1)
            {
                return null;
            }

            originIndex++;
            if (items.ElementAt(originIndex).IsApplicable)
            {
                tempIndex++;
            }
        }

        return originIndex;
    }
    
    public IEnumerator<T> GetEnumerator()
    {
        return items.Where(x => x.IsApplicable)
            .Select(x => x.Value)
            .GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Dispose()
    {
        subscriptions.Dispose();
    }

    /// <summary>
    /// Add and Remove do nothing when the source is not editable.
    /// </summary>
    public void Add(T item)
    {
        if (source is IEditableCollection<T> interactive)
        {
            interactive.Add(item);
        }
    }

    public void Remove(T item)
    {
        if (source is IEditableCollection<T> interactive)
        {
            interactive.Remove(item);
        }
    }

    public void Insert(int index, T item)
    {
        if (source is IEditableCollection<T> interactive)
        {
            if (index == 0)
            {
                interactive.Insert(0, item);
            }
            else
            {
                // A filtered index past the last applicable element maps to null and so appends at
                // items.Count. Example: with flags [F,T,F,T], Insert(2, x) inserts at source index
                // 4.
                interactive.Insert(TryToFindOriginIndex(index) ?? items.Count, item);
            }
        }
    }

    public void RemoveAt(int index)
    {
        if (source is IEditableCollection<T> interactive)
        {
            // The filtered index is translated to a source position before the call is forwarded.
            interactive.RemoveAt(TryToFindOriginIndex(index).GetValueOrDefault());
        }
    }
}
