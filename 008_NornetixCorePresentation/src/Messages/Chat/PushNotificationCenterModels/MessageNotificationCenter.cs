/*
 * Sends incoming push notifications whose type is messaging to a separate stream for each message
 * id. Each stream is a ReplaySubject holding one value, so a later subscriber or reader gets the
 * latest notification for that id. The constructor's subscription is never disposed, so it stays
 * active as long as the notification source emits.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Common.Notifications;
using Nornetix.Core.Presentation.Common.Reactive;


namespace Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

public class MessageNotificationCenter : IMessageNotificationCenter
{
    private readonly SubscriptionDictionary<int, PushNotification> messageThreads = new(() => new ReplaySubject<PushNotification>(1));

    public MessageNotificationCenter(INotificationCenter notificationCenter)
    {
        notificationCenter
            .NotificationReceived
            .Where(pushNotification => pushNotification.Data[BusinessLogic.RemoteNotification.NotificationKeys.Type] == "Messaging.System.Notifications")
            .Subscribe(pushNotification =>
            {
                // Convert.ToInt32 throws here when the MessageId value is not numeric text.
                var messageId = Convert.ToInt32(pushNotification.Data[BusinessLogic.RemoteNotification.NotificationKeys.MessageId]);
                messageThreads[messageId].OnNext(pushNotification);
            });
    }

    public IObservable<PushNotification> Thread(int id)
    {
        return messageThreads[id];
    }
}
