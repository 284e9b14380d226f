/*
 * Keeps an ordered clipboard of PubMed search results and raises Changed after each add, removal
 * or payload load. Loaded is raised with a null item, so handlers must not read the item for that
 * event type. The payload round-trip saves the list as an array, and restoring appends it to
 * whatever is already held. Lookups match on PubmedId, and GetInsertionText turns the current
 * items into a tagged text block.
 */
using Nornetix.Core.BusinessLogic.Pubmed;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Nornetix.Core.Presentation.Pubmed;

public class ClipboardViewModel : PayloadedViewModel<ClipboardViewModel.Payload>, IReadOnlyList<SearchResultItem>
{
    public enum ClipboardEventType { Added, Removed, Loaded };

    public event Action<SearchResultItem, ClipboardEventType> Changed;

    protected override Payload GetPayloadObject()
    {
        return new Payload()
        {
            Articles = _items.ToArray()
        };
    }

    protected override void SetPayloadObject(Payload payload)
    {
        _items.AddRange(payload.Articles);
        Changed?.Invoke(null, ClipboardEventType.Loaded);
    }

    public class Payload
    {
        public SearchResultItem[] Articles;
    }

    private readonly List<SearchResultItem> _items = new List<SearchResultItem>();

    public ClipboardViewModel() { }

    public SearchResultItem this[int index] => _items[index];

    public int Count => _items.Count;

    public IEnumerator<SearchResultItem> GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return _items.GetEnumerator();
    }

    public void Add(SearchResultItem item)
    {
        // Appends without a duplicate check, so the same PubmedId can appear twice unless the
        // caller checks Contains first.
        _items.Add(item);
        Changed?.Invoke(item, ClipboardEventType.Added);
    }

    public bool Contains(SearchResultItem item)
    {
        return _items.Any(x => item.PubmedId == x.PubmedId);
    }

    public bool Contains(ArticleMeta item)
    {
        // The pattern is anchored and case-insensitive, so a type such as "PMID" or "PubMed"
        // matches, but "pmcid" does not.
        var pmid = item.OtherIds.FirstOrDefault(x => MatchName(x.Type, "(pmid|pubmed)"));

        // Returns false when no PMID entry exists or its Id is not an integer. For example, Id
        // "12345" parses to 12345 and is then compared against each stored PubmedId.
        return pmid != null && int.TryParse(pmid.Id, out var id) && _items.Any(x => id == x.PubmedId);
    }

    public SearchResultItem Find(int id)
    {
        return _items.FirstOrDefault(x => id == x.PubmedId);
    }

    public void Remove(int id)
    {
        // Only the first item with this id is removed, and Removed is raised only when something
        // was actually found.
        var item = Find(id);

        if (item != null)
        {
            _items.Remove(item);
            Changed?.Invoke(item, ClipboardEventType.Removed);
        }
    }

    public void Remove(SearchResultItem item)
    {
        Remove(item.PubmedId);
    }

    public string GetInsertionText()
    {
        if (Count == 0)
        {
            // Callers get null rather than an empty string when the clipboard is empty.
            return null;
        }

        // The match is exact and case-insensitive, so only identifiers typed pii or doi appear in
        // the source line.
        var idsmatch = new Regex("^(pii|doi)$", RegexOptions.IgnoreCase);
        var sb = new StringBuilder();

        foreach (var item in this)
        {
            sb.AppendLine();

            sb.Append("[PMLINK]");

            sb.Append("[PMTITLE]").Append(item.Title).Append("[/PMTITLE]");
            sb.Append("[PMAUTH]").Append(string.Join(", ", item.Authors.Select(x => x.LastName + " " + x.Initials))).Append("[/PMAUTH]");

            // The date is the first non-null of IssueDate, CreationDate, PublishingDate and
            // EPublishingDate. For source "J Biol" with one doi "10.1/x", this gives "J Biol.
            // <date>. doi: 10.1/x". With no matching ids, the text ends in ". ".
            sb.Append("[PMSRC]")
                .Append(string.Format("{0}. {1}. {2}",
                    item.SourceShort,
                    item.IssueDate ?? item.CreationDate ?? item.PublishingDate ?? item.EPublishingDate,
                    item.OtherIds == null ? "" : string.Join(". ", item.OtherIds.Where(x => idsmatch.IsMatch(x.Type)).Select(x => string.Format("{0}: {1}", x.Type, x.Id)))
                )).Append("[/PMSRC]");

            sb.Append("[PMID]").Append(item.PubmedId).Append("[/PMID]");

            sb.AppendLine("[/PMLINK]");
        }

        return sb.ToString();
    }

    private static bool MatchName(string name, string search)
    {
        // The search argument is spliced in as a regex fragment and must match the whole name.
        return Regex.IsMatch(name, "^" + search + "$", RegexOptions.IgnoreCase);
    }
}
