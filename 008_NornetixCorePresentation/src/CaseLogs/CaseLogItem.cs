/*
 * A leaf tree node that wraps a content object, with node type -1 to tell it apart from sections
 * (-2).
 */
using Nornetix.Core.Presentation.Common.TreeInterfaces;

namespace Nornetix.Core.Presentation.CaseLogs
{
    public class CaseLogItem : ITreeNode
    {
        public CaseLogItem(ITreeNodeContent conferenceItemContent)
        {
            NodeContent = conferenceItemContent;
            NodeType = -1;
        }

        public ITreeNodeContent NodeContent { get; }

        public int NodeType { get; }
    }
}
