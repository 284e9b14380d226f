/*
 * A list of tags guarded by a lock, with observables that report single additions and removals
 * together with their index. The bool constructor first adds a localized "Custom" or "From
 * library" header at index 0. Init bulk-loads tags without notifying and then creates the
 * SourceInitialzed subject over the same list.
 */
using System.Collections;
using System.Reactive.Subjects;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class TagCollectionViewModel : IReactiveEnumerable<ILocalizable>, IReactiveInitialization<ILocalizable>
{
    /// <summary>
    /// Add and Remove lock on this object. Enumeration does not.
    /// </summary>
    private readonly object criticalSection = new();

    private readonly BehaviorSubject<CollectionItem<ILocalizable>> itemAdded;

    private readonly BehaviorSubject<CollectionItem<ILocalizable>> itemRemoved;

    private readonly List<ILocalizable> source = new();

    /// <summary>
    /// This stays null until Init runs. Reading SourceInitialzed earlier returns null, not a
    /// subject that fires later.
    /// </summary>
    private BehaviorSubject<List<ILocalizable>> sourceInitialzed;

    /// <summary>
    /// Each read builds a new item with an empty tag, so the two subjects start with separate
    /// instances.
    /// </summary>
    private CollectionItem<ILocalizable> customCollectionItem
        => new()
           {
               Value = new TagViewModel(string.Empty)
           };

    public TagCollectionViewModel(Func<CollectionItem<ILocalizable>> defaultValue)
    {
        // The factory is called once per subject, so the two subjects do not share an initial item
        // unless the factory returns the same object.
        itemAdded = new(defaultValue.Invoke() ?? null);

        itemRemoved = new(defaultValue.Invoke() ?? null);
    }

    public TagCollectionViewModel(bool isCustom)
    {
        itemAdded = new(customCollectionItem);

        itemRemoved = new(customCollectionItem);

        // The header takes index 0, so tags added later start at index 1.
        if(isCustom)
            source.Add(new TagViewModel(Localizer.Localize("Custom")));
        else
            source.Add(new TagViewModel(Localizer.Localize("From library")));
    }

    public IObservable<CollectionItem<ILocalizable>> ItemAdded => itemAdded;

    public IObservable<CollectionItem<ILocalizable>> ItemRemoved => itemRemoved;

    public IObservable<List<ILocalizable>> SourceInitialzed => sourceInitialzed;

    public void Init(List<ILocalizable> tags)
    {
        // Add is called without withReactive, so the bulk load publishes nothing on ItemAdded.
        foreach(var tag in tags)
            Add(tag);

        // The subject holds the live list itself, so later Add and Remove calls change what
        // subscribers received.
        sourceInitialzed = new(source);
    }

    public void Add(ILocalizable item, bool withReactive = false)
    {
        lock(criticalSection)
        {
            source.Add(item);

            // The reported index is the new last position. With two items already present, the
            // added item is reported at index 2.
            if(withReactive)
                itemAdded.OnNext(new()
                                 {
                                     Value = item,
                                     IndexInArray = source.Count - 1
                                 });
        }
    }

    public void Remove(string tag)
    {
        lock(criticalSection)
        {
            // A null or empty tag is ignored without notifying.
            if(string.IsNullOrEmpty(tag))
                return;

            // This matches the first item whose display text equals the tag. First throws
            // InvalidOperationException when none matches.
            var foundItem = source.First(t => t.ToLocalizedString()
                                               .Equals(tag));
            // The index is taken before removal, so subscribers get the position the item had in
            // the list.
            var index = source.IndexOf(foundItem);

            source.Remove(foundItem);

            itemRemoved.OnNext(new()
                               {
                                   Value = foundItem,
                                   IndexInArray = index
                               });
        }
    }

    /// <summary>
    /// This iterates the live list. If an item is added or removed while it runs, List throws
    /// InvalidOperationException.
    /// </summary>
    public IEnumerator<ILocalizable> GetEnumerator()
    {
        foreach(var item in source)
            yield return item;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
