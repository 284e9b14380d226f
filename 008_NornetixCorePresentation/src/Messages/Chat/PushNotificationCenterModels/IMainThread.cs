/*
 * Hands an Action to BeginInvoke, with no result or completion returned to the caller.
 */
using System;

namespace Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels
{
    public interface IMainThread 
    {
        void BeginInvoke(Action action);
    }
}
