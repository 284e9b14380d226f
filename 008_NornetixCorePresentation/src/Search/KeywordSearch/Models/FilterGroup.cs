/*
 * Top-level node of the filter tree, with NodeType -3 and its sections in Items. Expanded always
 * reads true and ignores writes, so a group can never collapse, and the class itself never invokes
 * OnExpandClick.
 */
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using System.Collections.Generic;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models;


public class FilterGroup : ObservableObject, ITreeExpandableNode, IRootTreeNode
{
    public FilterGroup(ITreeNodeContent conferenceItemContent, IList<ITreeNode> items)
    {
        NodeContent = conferenceItemContent;
        NodeType = -3;
        Items = items;
    }

    public Action<ITreeExpandableNode> OnExpandClick { get; set; } = null;
    public IList<ITreeNode> Items { get; }
    public ITreeNodeContent NodeContent { get; }
    public int NodeType { get; }
    public bool Expanded { get => true; set { } }
}
