/*
 * Root tree node for one notification source. It holds the source content and the channel node
 * list exactly as passed in, and its NodeType is always the NotificationSource value of
 * NotificationSettingTreeNodeType.
 */
using Nornetix.Core.Presentation.Common.TreeInterfaces;

namespace Nornetix.Core.Presentation.Notifications.NotificationsSettings;

public class NotificationSourceItem : IRootTreeNode
{
    public ITreeNodeContent NodeContent { get; }

    public int NodeType { get; }

    public IList<ITreeNode> Items { get; }

    public NotificationSourceItem(ITreeNodeContent sourceContent, IList<ITreeNode> sourceChannels)
    {
        NodeContent = sourceContent;
        NodeType = (int)NotificationSettingTreeNodeType.NotificationSource;
        Items = sourceChannels;
    }
}
