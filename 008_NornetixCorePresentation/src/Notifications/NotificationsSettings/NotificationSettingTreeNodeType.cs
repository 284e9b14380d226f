namespace Nornetix.Core.Presentation.Notifications.NotificationsSettings;

/// <summary>
/// Node types of the settings tree besides the channel rows, whose type is their
/// NotificationChannel value (1 and up).
/// </summary>
public enum NotificationSettingTreeNodeType
{
    NotificationSource = 0
}
