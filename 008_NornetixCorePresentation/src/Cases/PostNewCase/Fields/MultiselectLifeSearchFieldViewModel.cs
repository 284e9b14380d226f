using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// A search field where several results are picked; the picks become the value on Confirm.
/// </summary>
public class MultiselectLifeSearchFieldViewModel<T> : FieldViewModel<T[]>
{
    private readonly BehaviorSubject<T[]> selected = new(Array.Empty<T>());

    public MultiselectLifeSearchFieldViewModel(LifeSearchFieldViewModel<T> field, CompositeDisposable subscriptions)
        : base(Array.Empty<T>())
    {
        Field = field;

        // Each pick in the search toggles the item in the selection; the empty value is skipped.
        field.Value
            .Where(item => item is not null && !item.Equals(field.Adapter.Undefined))
            .Subscribe(Toggle)
            .InScopeOf(subscriptions);
    }

    /// <summary>
    /// Gets the search the items are picked from.
    /// </summary>
    public LifeSearchFieldViewModel<T> Field { get; }

    /// <summary>
    /// The search the items are picked from, under the name the attachment screens read.
    /// </summary>
    public LifeSearchFieldViewModel<T> SearchField => Field;

    /// <summary>
    /// Gets the items picked so far.
    /// </summary>
    public IObservable<T[]> Selected => selected;

    /// <summary>
    /// Adds the item to the selection, or removes it when it is already there.
    /// </summary>
    public void Toggle(T item) =>
        selected.OnNext(selected.Value.Contains(item)
            ? selected.Value.Where(x => !x.Equals(item)).ToArray()
            : selected.Value.Append(item).ToArray());

    /// <summary>
    /// Tells whether the item is picked.
    /// </summary>
    public bool IsSelected(T item) => selected.Value.Contains(item);

    /// <summary>
    /// Makes the picked items the field's value.
    /// </summary>
    public void Confirm() => Set(selected.Value);
}
