/*
 * Holds a list of search results keyed by PubmedId. Add refuses an item whose id is already
 * present and reports this by returning false. Load replaces the whole contents without that
 * duplicate check.
 */
using Nornetix.Core.BusinessLogic.Pubmed;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Pubmed;

public class ReferenceCollection : IEnumerable<SearchResultItem>
{
    private readonly List<SearchResultItem> _items = new();

    public bool Add(SearchResultItem item)
    {
        if (_items.Any(x => x.PubmedId == item.PubmedId))
        {
            return false;
        }

        _items.Add(item);
        return true;
    }

    public void Remove(SearchResultItem item)
    {
        Remove(item.PubmedId);
    }

    public void Remove(int id)
    {
        var index = _items.FindIndex(x => x.PubmedId == id);

        // A missing id is ignored, and only the first match is removed.
        if (index >= 0) _items.RemoveAt(index);
    }

    public SearchResultItem this[int index] => _items[index];

    public int Count => _items.Count;

    public IEnumerator<SearchResultItem> GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Load(IEnumerable<SearchResultItem> items)
    {
        // Clearing first makes Load a full replacement rather than a merge.
        _items.Clear();
        _items.AddRange(items);
    }
}
