/*
 * Leaf node of the filter tree, NodeType -1, whose content holds a section's values; that content
 * may be null.
 */
using Nornetix.Core.Presentation.Common.TreeInterfaces;

namespace Nornetix.Core.Presentation.Search.KeywordSearch.Models;

public class FilterItem : ITreeNode
{
    public FilterItem(ITreeNodeContent filterItemContent)
    {
        NodeContent = filterItemContent;
        NodeType = -1;
    }

    public ITreeNodeContent NodeContent { get; }
    public int NodeType { get; }
}
