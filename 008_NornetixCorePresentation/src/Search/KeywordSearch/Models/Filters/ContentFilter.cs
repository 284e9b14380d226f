/*
 * Keeps the content-type filter entries for a keyword search: a fixed "All" entry at index 0, then
 * one entry for each named item type found in a result's per-type counts. Set merges the Event and
 * Webinar counts and carries earlier selections over by TypeId. It rebuilds the list only when the
 * ids or counts change. Get turns the current selection into the content-type string passed to the
 * search, or null for "All", and relies on index 0 always holding the "All" entry.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models.Filters;

public class ContentFilter
{
    public List<SearchContentType> SearchContentTypes { get; }

    /// <summary>
    /// Only keys present here become filter entries; Webinar has no name, so it shows up only
    /// through the merged Event count.
    /// </summary>
    private Dictionary<ItemType, string> ContentFiltersNames { get; } = new()
    {
        { ItemType.Topic, "Topics" },
        { ItemType.TechniqueGuide, "Techniques" },
        { ItemType.Question, "Questions" },
        { ItemType.Evidence, "Evidence" },
        { ItemType.Case, "Cases" },
        { ItemType.Video, "Videos" },
        { ItemType.Podcast, "Podcasts" },
        { ItemType.Event, "Events" },
        { ItemType.User, "Users" },
    };

    public ContentFilter()
    {
        // TypeId 0 marks the "All" entry, which starts selected and is kept by every RemoveRange
        // below, so First() always finds it.
        this.SearchContentTypes = new List<SearchContentType>
        {
            new SearchContentType
            {
                TypeId = 0,
                Selected = true,
                ContentName = "All"
            }
        };
    }

    public void Set(Dictionary<int, long> contentMap)
    {
        // With no Event or Webinar keys, counts stays the caller's own dictionary; otherwise it
        // becomes a new copy, and contentMap itself is not changed.
        var counts = contentMap;
        // Event and Webinar keys are merged into one entry under Event, e.g. 50→3 and 60→2 give 50→5.
        long events = contentMap.Where(e => e.Key is (int)ItemType.Event or (int)ItemType.Webinar).Sum(e => e.Value);
        if (events > 0)
        {
            counts = contentMap.Where(e => e.Key != (int)ItemType.Event && e.Key != (int)ItemType.Webinar)
                .ToDictionary(k => k.Key, v => v.Value);
            counts.Add((int)ItemType.Event, events);
        }
        

        var filterList = counts.Where(cn => ContentFiltersNames.ContainsKey((ItemType) cn.Key))
            .Select(v =>
            {
                bool selected = false;
                // An entry starts selected only if an entry with the same TypeId was selected
                // before this call.
                if (SearchContentTypes.Select(c => c.TypeId).Contains(v.Key))
                {
                    if (SearchContentTypes.First(f => f.TypeId == v.Key).Selected)
                    {
                        selected = true;
                    }
                }

                return new SearchContentType
                {
                    TypeId = v.Key,
                    NumberOfItems = v.Value,
                    Selected = selected,
                    ContentName = ContentFiltersNames[(ItemType) v.Key]
                };
            })
            .ToList();

        // The comparison skips "All" and is order-sensitive, so the same ids and counts in a
        // different key order still rebuild the list.
        if (!SearchContentTypes.Where(t => t.TypeId != 0).Select(c => c.TypeId)
                .SequenceEqual(filterList.Select(i => i.TypeId)) ||
            !SearchContentTypes.Where(t => t.TypeId != 0).Select(c => c.NumberOfItems)
                .SequenceEqual(filterList.Select(i => i.NumberOfItems)))
        {
            if (SearchContentTypes.First().Selected)
            {
                if (SearchContentTypes.Count > 1)
                {
                    SearchContentTypes.RemoveRange(1, SearchContentTypes.Count - 1);
                }

                SearchContentTypes.AddRange(filterList);
            }
            else
            {
                // If the type chosen before is gone from the new result, the selection falls back
                // to "All", so Get returns null.
                if (!filterList.Any(n => n.Selected))
                {
                    SearchContentTypes.First().Selected = true;
                }

                SearchContentTypes.RemoveRange(1, SearchContentTypes.Count - 1);
                SearchContentTypes.AddRange(filterList);

            }

            // The "All" total sums the unmerged input, including keys that have no filter name;
            // for example Event 3, Webinar 2 and an unnamed key 4 give 9.
            SearchContentTypes.First().NumberOfItems = contentMap.Sum(item => item.Value);
        }
    }

    /// <summary>
    /// Null means "All"; a selected Event expands to the Event and Webinar ids together, matching the
    /// merge in Set.
    /// </summary>
    public string? Get()
    {
        string? contentType = null;
        if (!this.SearchContentTypes.First().Selected)
        {
            if (SearchContentTypes.Any(f => f.Selected))
            {
                // Only the first selected entry is used, and its TypeId is sent as a plain number.
                contentType = SearchContentTypes.First(cf => cf.Selected).TypeId != (int)ItemType.Event
                    ? SearchContentTypes.First(cf => cf.Selected).TypeId.ToString()
                    : $"{Data.Common.ItemType.Event:d},{Data.Common.ItemType.Webinar:d}";
            }
        }

        return contentType;
    }
}
