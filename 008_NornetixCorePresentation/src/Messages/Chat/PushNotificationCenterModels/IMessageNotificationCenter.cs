/*
 * Gives an observable stream of push notifications for the thread with the given integer id.
 */
using Nornetix.Core.Presentation.Common.Notifications;
using System;

namespace Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels
{
    public interface IMessageNotificationCenter
    {
        IObservable<PushNotification> Thread(int id);
    }
}
