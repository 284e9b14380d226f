/*
 * Builds a flat list of root tree nodes, one per notification source, each holding the source name
 * and that source's channel nodes. A channel is kept only when its id appears in the array
 * EnumExtensions.ToShortArray yields for NotificationChannel. A source left with no channels is
 * dropped.
 */
using Nornetix.Core.BusinessLogic.NotificationSystem.Enums;
using Nornetix.Core.Data.Notifications;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Notifications.NotificationsSettings;

public class NotificationsSettingsModel
{
    public IList<ITreeNode> Items;

    public NotificationsSettingsModel(IEnumerable<NotificationSourceInfo> sourcesInfo)
    {
        Items = new List<ITreeNode>();

        foreach (var notificationSourceInfo in sourcesInfo)
        {
            var sourceContent = new BaseTreeNodeContent<string>(notificationSourceInfo.Name);
            var channels = new List<ITreeNode>();
            var selectedChannels = EnumExtensions.ToShortArray<NotificationChannel>();

            channels.AddRange(
                notificationSourceInfo
                .SourceChannelsInfo
                .Where(i => selectedChannels.Contains(i.NotificationChannelId))
                .Select(t => new NotificationChannelItem(new BaseTreeNodeContent<NotificationChannelInfo>(t),
                    (NotificationChannel)t.NotificationChannelId)));

            // Example: a source whose two channel ids both fall outside that array gets no node at
            // all, so every root node in Items has at least one child.
            if (channels.Any())
            {
                ITreeNode notificationSourcesSource = new NotificationSourceItem(sourceContent, channels);
                Items.Add(notificationSourcesSource);
            }
        }
    }
}
