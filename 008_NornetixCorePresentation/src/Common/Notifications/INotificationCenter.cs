/*
 * Streams received push notifications and accepts raw notification data as string key-value pairs.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Common.Notifications;

public interface INotificationCenter
{
    IObservable<PushNotification> NotificationReceived { get; }
    void Report(IDictionary<string, string> notificationData);
}
