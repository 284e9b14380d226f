/*
 * Turns the filters of a ContentLookupOptions into selection filterings for the UI. Only
 * multiple-choice selection filters with an exclusive or inclusive "all" option are converted; all
 * others are skipped. Each kept filter gets an option list headed by the "all" option and a
 * selection engine matching the all-option type. It also takes its key and style from the filter
 * and an initial selection from the filter's defaults. Specialty-styled filters start expanded and
 * all others start collapsed.
 */
using Nornetix.Core.Data.Common.Lookup;
using Nornetix.Core.Presentation.Common.Selections;
using System;
using System.Collections.Generic;
using System.Linq;
using Option = Nornetix.Core.Presentation.Common.Selections.Option;

namespace Nornetix.Core.Presentation.Common.Filterings;

public static class ContentLookupOptionsFilteringExtensions
{
    public static IEnumerable<ContentFiltering> BuildFilters(this ContentLookupOptions options)
    {
        foreach (var filter in options.Filters)
        {
            // A missing All makes both ?. comparisons see null, so such filters are skipped as
            // well; this is why BuildSelectionFiltering can read All without a null check.
            if (filter.Type != Data.Common.Lookup.FilterType.Selection ||
                filter.Selection.Type != SelectionType.Multiple ||
                (filter.Selection.All?.Type != SelectionAllOptionType.Exclusive &&
                filter.Selection.All?.Type != SelectionAllOptionType.Inclusive))
            {
                continue;
            }

            SelectionContentFiltering filtering = BuildSelectionFiltering(filter);

            if (filtering.Style == ContentFilteringStyle.Specialty)
            {
                filtering.Selection.Collapsed = false;
            }
            else
            {
                filtering.Selection.Collapsed = true;
            }

            yield return filtering;
        }
    }

    private static SelectionContentFiltering BuildSelectionFiltering(ContentFilter filter)
    {
        // The "all" option gets a title but no Value, and is placed first so it heads the item
        // list.
        var allOption = new Option
        {
            Title = filter.Selection.All.Title
        };

        var options = new List<Option>
        {
            allOption
        };

        options.AddRange(filter.Selection.Options.Select(x => new Option
        {
            Title = x.Title,
            Value = x.Name,
            Selectable = x.Accessible,
        }));

        ISelectionEngine<Option> selectionEngine;

        if (filter.Selection.All.Type != SelectionAllOptionType.Inclusive)
        {
            selectionEngine = new MultipleItemsWithExclusiveAllSelectionEngine<Selections.Option>(allOption);
        }
        else
        {
            var inclusiveEngine = new MultipleItemsWithInclusiveAllSelectionEngine<Selections.Option>(allOption);

            inclusiveEngine.Options = options.ToArray();

            selectionEngine = inclusiveEngine;
        }

        ((SelectionEngine<Option>)selectionEngine).ShouldIgnoreItem = x => x.Selectable == false;

        SelectionContentFiltering filtering = new SelectionContentFiltering(new Selection<Option>(selectionEngine)
        {
            Items = options.ToArray(),
            Name = filter.DisplayName,
            ItemPreview = x => x.Title
        }, allOption);

        filtering.Key = filter.Name;
        filtering.Style = GetStyle(filter.Style);

        // When there are no defaults this is null, and SetSelected then selects only the "all"
        // option.
        object[] selected = filter.Selection.Defaults?.ToArray<object>();

        filtering.SetSelected(selected);

        return filtering;
    }

    /// <summary>
    /// Only the exact lowercase "specialty" matches; null or any other string maps to None.
    /// </summary>
    private static ContentFilteringStyle GetStyle(string style)
    {
        return style switch
        {
            "specialty" => ContentFilteringStyle.Specialty,
            _ => ContentFilteringStyle.None
        };
    }
}
