/*
 * Wraps a notification channel as a tree node. The caller supplies the display content, and
 * NodeType holds the channel enum's integer value.
 */
using Nornetix.Core.BusinessLogic.NotificationSystem.Enums;
using Nornetix.Core.Presentation.Common.TreeInterfaces;

namespace Nornetix.Core.Presentation.Notifications.NotificationsSettings;

public class NotificationChannelItem : ITreeNode
{
    public NotificationChannelItem(ITreeNodeContent notificationSourceContent,
        NotificationChannel notificationChannel)
    {
        NodeContent = notificationSourceContent;
        NodeType = (int)notificationChannel;
    }

    public ITreeNodeContent NodeContent { get; }

    public int NodeType { get; }
}
