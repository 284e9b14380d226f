/*
 * Decorates an editable collection so every change is logged at debug level, optionally followed
 * by a dump of the whole collection, while reads and event streams pass straight to the wrapped
 * collection. The constructor also subscribes to the inner events, so changes made directly on the
 * wrapped collection are logged too. A change made through this wrapper is therefore reported
 * twice: once by the event handler while the inner call runs, and once by the before and after
 * messages here, each with its own dump.
 */
using System.Collections;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EditableCollectionLogging<T> : IEditableCollection<T>
{
    private readonly IEditableCollection<T> self;
    private readonly ILogger                logger;

    public EditableCollectionLogging(IEditableCollection<T> self, ILogger logger)
    {
        this.self    = self;
        this.logger  = logger;
        self.ItemAdded.  Subscribe(x => {
                                           logger.Debug($"OnAdded: {x}");
                                           Dump();
                                       });
        self.ItemRemoved.Subscribe(x => {
                                           logger.Debug($"OnRemoved: {x}");
                                           Dump();
                                       });
    }

    /// <summary>
    /// Both flags default to false, so nothing is dumped until DumpCollectionOnEveryStep is set;
    /// DisplayInLine then chooses one bracketed line over one line per entry.
    /// </summary>
    public bool DumpCollectionOnEveryStep { get; set; }
    public bool DisplayInLine             { get; set; }

    #region Enumerable

    public IEnumerator<T> GetEnumerator()
    {
        return self.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    public IObservable<CollectionItem<T>> ItemAdded   => self.ItemAdded;
    public IObservable<CollectionItem<T>> ItemRemoved => self.ItemRemoved;
    
    public void Add(T item)
    {
        logger.Debug($"Adding: {item}");
        self.Add(item);
        logger.Debug($"Added: {item}");
        Dump();
    }
    
    public void Remove(T item)
    {
        logger.Debug($"Removing: {item}");
        self.Remove(item);
        logger.Debug($"Removed: {item}");
        Dump();
    }
    
    public void Insert(int index, T item)
    {
        logger.Debug($"Inserting at {index}: {item}");
        self.Insert(index, item);
        logger.Debug($"Inserted at {index}: {item}");
        Dump();
    }
    
    public void RemoveAt(int index)
    {
        logger.Debug($"Removing at {index}");
        self.RemoveAt(index);
        logger.Debug($"Removed at {index}");
        Dump();
    }

    #endregion

    private void Dump()
    {
        if (!DumpCollectionOnEveryStep)
        {
            return;
        }

        if (DisplayInLine)
        {
            // Each tuple's first element is joined with ", " inside brackets, whereas the
            // multi-line form writes "[second]: first" per entry, joined by newlines.
            logger.Debug($"[{this.Indexed().Select(x => $"{x.Item1}").JoinStringsWithoutSkipping(", ")}]");
        }
        else
        {
            logger.Debug(this.Indexed().Select(x => $"[{x.Item2}]: {x.Item1}").JoinStringsWithoutSkipping("\n"));
        }
    }
}
