/*
 * Holds a list of media items together with the index of the current one, which is stored in a
 * value container that views can observe.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common;

public class MediaCollection
{
    private readonly SimpleDynamicCollection<MediaItem> _items = new SimpleDynamicCollection<MediaItem>();

    public MediaCollection()
    {
        Current = new SimpleValueContainer<int>(0);
    }

    public void SetItems(IEnumerable<MediaItem> items)
    {
        _items.Load(items);
    }

    public void SetItems(params MediaItem[] items)
    {
        _items.Load(items);
    }
        
    public IValueContainer<int> Current { get; }
        
    public IDynamicCollection<MediaItem> Items => _items;

    /// <summary>
    /// SetItems leaves Current untouched, so callers move the index with this method after
    /// replacing items.
    /// </summary>
    public void SetCurrent(MediaItem item)
    {
        var index = _items.IndexOf(item);
        // Current is a SimpleValueContainer, so selecting the item already at that index raises no
        // events.
        Current.Value = index;
    }
}
