/*
 * Leaf tree node for a conference: it holds its content unchanged and stores the conference item
 * type as its integer NodeType.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common.TreeInterfaces;

namespace Nornetix.Core.Presentation.StudyPlans;

public class ConferenceItem: ITreeNode
{
    public ConferenceItem(ITreeNodeContent conferenceItemContent, ConferenceItemType itemType)
    {
        NodeContent = conferenceItemContent;
        NodeType = (int)itemType;
    }

    public ITreeNodeContent NodeContent { get; }
    public int NodeType { get; }
}
