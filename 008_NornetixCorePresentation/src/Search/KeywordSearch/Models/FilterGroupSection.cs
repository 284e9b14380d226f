/*
 * Middle node of the filter tree, with NodeType -2, holding its FilterItems in Items. Unlike
 * FilterGroup, it tracks its own expanded state and reports changes to it.
 */
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using System.Collections.Generic;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models;

public class FilterGroupSection : ObservableObject, ITreeExpandableNode, IRootTreeNode
{
    public FilterGroupSection(ITreeNodeContent conferenceItemContent, IList<ITreeNode> items)
    {
        NodeContent = conferenceItemContent;
        NodeType = -2;
        Items = items;
    }

    public Action<ITreeExpandableNode> OnExpandClick { get; set; } = null;
    public IList<ITreeNode> Items { get; }
    public ITreeNodeContent NodeContent { get; }
    public int NodeType { get; }
    /// <summary>
    /// Starts false, as a bool field does by default.
    /// </summary>
    private bool _expanded;

    public bool Expanded
    {
        get => _expanded;
        set
        {
            // The callback runs only when SetAndRaiseIfChanged returns true, after change
            // notification, so setting the same value again does not fire OnExpandClick.
            if (SetAndRaiseIfChanged(ref _expanded, value, nameof(Expanded)))
            {
                OnExpandClick?.Invoke(this);
            }
        }
    }
}
